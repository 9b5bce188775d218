/*
 * Flashes an Image by setting its material's "_FlashAmount" to 1 and back to 0 after
 * timeToFlashFor seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ImageFlasher : MonoBehaviour {
    public Image image;
    public float timeToFlashFor = 0.2f;

    private IEnumerator flashRoutine;
    public void FlashMe () {      
        // Stops the previous flash first so its delayed reset cannot end the new flash early.
        if (flashRoutine != null)
        {
            StopCoroutine (flashRoutine);
        }
        flashRoutine = FlashRoutine ();
        StartCoroutine (flashRoutine);
    }

    IEnumerator FlashRoutine()
    {
        image.material.SetFloat("_FlashAmount", 1f);
        
        yield return new WaitForSeconds(timeToFlashFor);
        image.material.SetFloat("_FlashAmount", 0f);
        
    }
}
