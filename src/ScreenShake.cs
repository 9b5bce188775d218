using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves this object's own transform, so it should sit on the camera; the last instance to wake
/// becomes the shared one.
/// </summary>
public class ScreenShake : MonoBehaviour
{

    Vector3 _originalPos;
    bool _shaking;
    public static ScreenShake _instance;

    private void Awake() {
        _instance = this;
    }

    public static void Shake(float duration, float amount)
    {
        Debug.Log("SHAKE");
        // Captures the rest position only when no shake is running, so a second call mid-shake
        // keeps the rest position of the first.
        if (!_instance._shaking) _instance._originalPos = _instance.transform.position;
        _instance.StopAllCoroutines();
        _instance.StartCoroutine(_instance.cShake(duration, amount));
    }

    public IEnumerator cShake(float duration, float amount)
    {
        // The loop ends on Time.time; duration is decremented below but never read again.
        float endTime = Time.time + duration;
        _shaking = true;

        while (Time.time < endTime)
        {
            transform.position = _originalPos + Random.insideUnitSphere * amount;

            duration -= Time.deltaTime;

            yield return null;
        }

        transform.position = _originalPos;
        _shaking = false;
    }

}
