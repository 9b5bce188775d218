using UnityEngine;
using System.Collections;

/// <summary>
/// ImageFlasher's counterpart for a SpriteRenderer on the same object: sets the material's
/// _FlashAmount to 1 for a short time and then back to 0.
/// </summary>
public class SpriteFlasher : MonoBehaviour {
    public float timeToFlashFor = 0.2f;

    public void FlashMe () {
        StopAllCoroutines ();
        StartCoroutine (FlashRoutine ());
    }

    IEnumerator FlashRoutine()
    {
        Material material = GetComponent<SpriteRenderer>().material;
        material.SetFloat("_FlashAmount", 1f);
        yield return new WaitForSeconds(timeToFlashFor);
        material.SetFloat("_FlashAmount", 0f);
    }
}
