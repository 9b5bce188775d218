/*
 * Hides its own GameObject when Exit is called.
 */
using UnityEngine;

public class MessageSystemSmall : MonoBehaviour
{
    public void Exit()
    {
        gameObject.SetActive(false);
    }
}
