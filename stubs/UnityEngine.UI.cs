// Plain stand-in for Unity's UI, events and event system: buttons, texts, images, scroll rects and pointer hits.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        readonly List<Action> listeners = new List<Action>();
        public void AddListener(Action call) => listeners.Add(call);
        public void RemoveAllListeners() => listeners.Clear();
        public void Invoke() => listeners.ToList().ForEach(l => l());
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public int pointerId;
        public Vector3 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem
    {
        public static EventSystem current = new EventSystem();

        /// <summary>
        /// Unlike Unity, which skips graphics with raycastTarget off and orders hits by canvas and
        /// depth, this stub hits every Graphic under an active root whose rect holds the point,
        /// ignores scale, and puts the last in hierarchy order first.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            var hits = GameObject.roots.ToList().SelectMany(r => r.GetComponentsInChildren<UI.Graphic>())
                .Select(g => g.gameObject).Where(g => Contains(g.transform, eventData.position));
            raycastResults.AddRange(hits.Reverse().Select(g => new RaycastResult { gameObject = g }));
        }

        static bool Contains(Transform t, Vector3 p)
        {
            var r = ((RectTransform)t).rect;
            var x = p.x - t.position.x - r.x;
            var y = p.y - t.position.y - r.y;
            return x >= 0 && x < r.width && y >= 0 && y < r.height;
        }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool vertical = true;
        public Vector3 velocity;

        public void StopMovement()
        {
            velocity = Vector3.zero;
        }
    }
}
