/*
 * Once at start, the canvas scales by height on screens at least about 16:9 wide and by width on
 * narrower ones.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRatioController : MonoBehaviour
{
    private CanvasScaler canvasScaler;

    void Start() {
        canvasScaler = GetComponent<CanvasScaler>();
        ScaleUI();
    }

    private void ScaleUI() {
        if(Camera.main.aspect >= 1.77f)
            canvasScaler.matchWidthOrHeight = 1f;
        else
            canvasScaler.matchWidthOrHeight = 0f;
    }
}
