// Stands in for UnityEngine.UI's ScrollRect: drags move the content within the view (clamped, no inertia); moves fire onValueChanged.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();
        Vector2 home, last;

        // The content's position when the scene is built is taken as showing its top-left corner.
        void Awake()
        {
            if (content != null) home = last = content.anchoredPosition;
        }

        Vector2 Room()
        {
            Vector2 c = content.rect.size, v = ((RectTransform)transform).rect.size;
            return new Vector2(Mathf.Max(0, c.x - v.x), Mathf.Max(0, c.y - v.y));
        }

        public Vector2 normalizedPosition
        {
            get
            {
                Vector2 r = Room(), p = content.anchoredPosition - home;
                return new Vector2(r.x > 0 ? -p.x / r.x : 0, r.y > 0 ? 1 - p.y / r.y : 1);
            }
        }

        public void OnBeginDrag(PointerEventData eventData) { }

        public void OnDrag(PointerEventData eventData)
        {
            Vector2 r = Room(), p = content.anchoredPosition - home;
            // Drags are clamped to the content's bounds and nothing moves after the drag ends,
            // whereas Unity's default Elastic movement lets content overshoot and spring back,
            // with inertia.
            if (horizontal) p.x = Mathf.Clamp(p.x + eventData.delta.x, -r.x, 0);
            if (vertical) p.y = Mathf.Clamp(p.y + eventData.delta.y, 0, r.y);
            content.anchoredPosition = home + p;
        }

        public void OnEndDrag(PointerEventData eventData) { }

        void LateUpdate()
        {
            if (content.anchoredPosition == last) return;
            last = content.anchoredPosition;
            onValueChanged.Invoke(normalizedPosition);
        }
    }
}
