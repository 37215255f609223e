/*
 * Records whether a pointer is held on this object and which pointer pressed it, from the event
 * system's down and up callbacks.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Common.GameUI
{
    public class SimpleRepeatArea : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool pressed { get; private set; }
        public int fingerId { get; private set; }

        public void OnPointerDown(PointerEventData eventData)
        {
            pressed = true;
            fingerId = eventData.pointerId;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // fingerId is left as it is, so it still names the last pointer after release.
            pressed = false;
        }
    }
}
