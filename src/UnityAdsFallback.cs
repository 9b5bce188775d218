/*
 * Declares an empty MonoBehaviour and turns off warning CS0649 for the rest of the file.
 */
using UnityEngine;
#pragma warning disable 649

public class UnityAdsFallback : MonoBehaviour
{

}
