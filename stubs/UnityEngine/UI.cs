// Stand-in for Unity's UI (UnityEngine.UI, Canvas, CanvasGroup): components that hold their values; Button.onClick runs its listeners.
using UnityEngine.Events;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Rect rect = new Rect(0, 0, 16, 16);
        // A blank placeholder: the stand-in has no art.
        public static Sprite Blank(string name) => new Sprite { name = name };
    }

    public class Material : Object
    {
        /// <summary>
        /// SetFloat keeps no value in this stub, unlike Unity, which sets the named shader property
        /// on the material.
        /// </summary>
        public void SetFloat(string property, float value) { }
    }

    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
        [System.NonSerialized] Material instanceMaterial;
        public Material material => instanceMaterial ?? (instanceMaterial = new Material());
        public RectTransform rectTransform => transform as RectTransform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public void SetNativeSize()
        {
            if (sprite != null && rectTransform != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
        // As Unity: a CanvasGroup that is not interactable switches off the selectables under it.
        public bool IsInteractable()
        {
            if (!interactable) return false;
            foreach (CanvasGroup group in GetComponentsInParent<CanvasGroup>())
                if (!group.interactable) return false;
            return true;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        [System.NonSerialized] float current;
        public float value { get => current; set => current = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight;
    }
}
