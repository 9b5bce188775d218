// Stand-in for Unity's UI (UnityEngine.UI, Canvas, CanvasGroup): components that hold their values; Button.onClick runs its listeners.
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 16, 16);
        public Vector2 pivot = new Vector2(8, 8);
        public float pixelsPerUnit = 1f;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
        // A blank placeholder: the stand-in has no art.
        public static Sprite Blank(string name) => new Sprite { name = name };
    }

    public class Material : Object
    {
        readonly System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; foreach (var f in source.floats) floats[f.Key] = f.Value; name = source.name; }
        public void SetFloat(string property, float value) { floats[property] = value; }
        public float GetFloat(string property) => floats.TryGetValue(property, out float v) ? v : 0f;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode = RenderMode.ScreenSpaceOverlay;
        public int sortingOrder;
        public Camera worldCamera;
        public float scaleFactor = 1f;
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
        public bool ignoreParentGroups;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        [System.NonSerialized] Material instanceMaterial;
        public Material sharedMaterial;
        public virtual Material material
        {
            get { if (instanceMaterial == null) instanceMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); return instanceMaterial; }
            set { instanceMaterial = value; }
        }
        public RectTransform rectTransform => transform as RectTransform;
        public Canvas canvas => GetComponentInParent<Canvas>();
        public void SetAllDirty() { }
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { color = new Color(color.r, color.g, color.b, alpha); }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        public Sprite sprite;
        public Sprite overrideSprite;
        public Type type;
        public FillMethod fillMethod;
        public float fillAmount = 1f;
        public bool preserveAspect;
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : MaskableGraphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        public Graphic targetGraphic;
        public Image image => targetGraphic as Image ?? GetComponent<Image>();
        // As Unity: a CanvasGroup above that is not interactable (up to one ignoring its parents) makes it not interactable.
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null) continue;
                if (g.enabled && !g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }
        public virtual void Select() { }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        [System.NonSerialized] bool on;
        public bool isOn { get => on; set { if (on == value) return; on = value; onValueChanged.Invoke(value); } }
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue;
        public float maxValue = 1f;
        public bool wholeNumbers;
        [System.NonSerialized] float current;
        public float value
        {
            get => current;
            set
            {
                float v = Mathf.Clamp(value, minValue, maxValue);
                if (wholeNumbers) v = Mathf.Round(v);
                if (v == current) return;
                current = v;
                onValueChanged.Invoke(v);
            }
        }
        public float normalizedValue => maxValue > minValue ? (current - minValue) / (maxValue - minValue) : 0f;
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Vector2 normalizedPosition;
        public float horizontalNormalizedPosition;
        public float verticalNormalizedPosition;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(1920, 1080);
        public float matchWidthOrHeight;
    }

    public class GraphicRaycaster : MonoBehaviour { }
    public class LayoutElement : MonoBehaviour { }
    public class HorizontalLayoutGroup : MonoBehaviour { }
    public class VerticalLayoutGroup : MonoBehaviour { }
    public class GridLayoutGroup : MonoBehaviour { }
    public class ContentSizeFitter : MonoBehaviour { }
    public class Mask : MonoBehaviour { }
}
