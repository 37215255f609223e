/*
 * Icon that follows a held finger. Once that finger lifts, it raycasts under the finger to find a
 * drop target and reports the result. Init must run before the first Update; currentInstance
 * points at the live icon until it is dropped.
 */
using System.Collections.Generic;
using System.Linq;
using Common.GameUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ModernUI.States
{
    public class DraggableBlock : MonoBehaviour
    {
        public static DraggableBlock currentInstance;
        public Image icon;
        DragInfo info;

        public void Init(Sprite sprite, DragInfo dragInfo)
        {
            icon.sprite = sprite;
            info = dragInfo;
            currentInstance = this;
        }

        void Update()
        {
            var input = ModernInputInfo.ConstructInputInfo(info.finger);
            transform.position = input.position;
            // While the finger is down the icon only follows it; a missing touch reads as
            // released, at position zero.
            if (input.isDown)
            {
                return;
            }

            var results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(new PointerEventData { pointerId = info.finger, position = input.position }, results);
            // Skips the icon's own object and takes the first other hit, in the order RaycastAll
            // returns.
            var target = results.Select(r => r.gameObject).FirstOrDefault(g => g != gameObject);
            // If nothing was hit, onDrop gets false and null; isTarget is asked only about a real
            // hit.
            info.onDrop(target != null && info.isTarget(target), target);
            currentInstance = null;
            // Each drag icon lives for one drop.
            Destroy(gameObject);
        }
    }
}
