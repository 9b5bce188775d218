// Stand-in for Unity's EventSystem: UI raycasts test the pointer against the screen rectangles of the UI graphics.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : MonoBehaviour
    {
        static EventSystem currentSystem;
        public static EventSystem current
        {
            get
            {
                if (!currentSystem) currentSystem = FindObjectOfType<EventSystem>();
                return currentSystem;
            }
        }

        void OnEnable() { currentSystem = this; }

        // Every UI graphic under the point that takes raycasts, the topmost (drawn last) first.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<Graphic> graphics = Host.AllObjects().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Graphic>()).ToList();
            // Unity queries each canvas's GraphicRaycaster, sorted by depth; this tests every
            // graphic, later-registered ones first.
            foreach (Graphic g in graphics.AsEnumerable().Reverse())
            {
                if (!g.enabled || !g.raycastTarget || !(g.transform is RectTransform rt)) continue;
                if (g.GetComponentsInParent<CanvasGroup>().Any(cg => !cg.blocksRaycasts)) continue;
                if (rt.ScreenRect.Contains(eventData.position))
                    raycastResults.Add(new RaycastResult { gameObject = g.gameObject });
            }
        }

        public bool IsPointerOverGameObject() => IsPointerOverGameObject(-1);

        public bool IsPointerOverGameObject(int pointerId)
        {
            // Unity answers from its input module's last event; this raycasts afresh, at the mouse
            // unless a touch has the id.
            Vector2 p = Input.mousePosition;
            foreach (Touch t in Input.touches) if (t.fingerId == pointerId) p = t.position;
            List<RaycastResult> results = new List<RaycastResult>();
            RaycastAll(new PointerEventData(this) { position = p }, results);
            return results.Count > 0;
        }
    }
}
