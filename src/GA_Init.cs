/*
 * Defines a component whose Awake is empty, so it runs no code of its own.
 */
using UnityEngine;

public class GA_Init : MonoBehaviour
{
    void Awake()
    {
        
    }

    
}
