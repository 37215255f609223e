/*
 * Turns a held press on a list entry into a drag. While the repeat button is held, Update adds
 * unscaled time to a timer. Once the timer reaches the pick time and no DraggableBlock is active,
 * a draggable copy is spawned on the canvas at the finger, given the icon and drag callbacks, and
 * announced through onPick. Init must be called first.
 */
namespace ModernUI.States
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Common.Managers;
    using Gameplay;
    using Common.GameUI;

    /// <summary>
    /// Callbacks shared by the picker and the spawned DraggableBlock, plus the finger that started
    /// the drag.
    /// </summary>
    public class DragInfo
    {
        public Func<GameObject, bool> isTarget;
        public Action<GameObject> onPick;
        public Action<bool, GameObject> onDrop;
        public Func<float> getPickTime;
        public int finger;
    }
    
    public class PickableBlock : MonoBehaviour
    {
        public SimpleRepeatArea repeatButton;
        public GameObject draggablePrefab;
        public float timer { get; private set; }
        Sprite icon;
        DragInfo dragInfo;

        public void Init(Sprite sprite, DragInfo info)
        {
            icon = sprite;
            dragInfo = info;
        }
        
        void Update()
        {
            // Nothing runs until Init has supplied the drag callbacks.
            if (dragInfo == null)
            {
                return;
            }
            
            if (repeatButton.pressed)
            {
                UpdatePick();
            }
            else
            {
                // Releasing resets the timer, so the pick time must be held without a break.
                timer = 0;
            }
        }

        void UpdatePick()
        {
            // With a pick time of 0.2 and 0.016 s frames, the timer reaches 0.208 after 13 pressed
            // frames, and the pick happens on the 14th. With 0, the pick happens on the first
            // pressed frame.
            if (timer >= dragInfo.getPickTime() && DraggableBlock.currentInstance == null && icon != null)
            {
                // The finger is recorded before Pick, so the spawned block follows the finger that
                // pressed.
                dragInfo.finger = repeatButton.fingerId;
                Pick();
                timer = 0;
            }
            else
            {
                timer += Time.unscaledDeltaTime;
            }
        }

        void Pick()
        {
            var instance = Instantiate(draggablePrefab, Manager.Get<CanvasManager>().canvas.transform, false);
            instance.transform.position = ModernInputInfo.ConstructInputInfo(repeatButton.fingerId).position;
            instance.GetComponent<DraggableBlock>().Init(icon, dragInfo);
            dragInfo.onPick?.Invoke(instance);
        }

        /// <summary>
        /// This needs Init to have run, because it adds to the stored dragInfo.
        /// </summary>
        public void AddOnDropAction(Action<bool, GameObject> dropAction)
        {
            dragInfo.onDrop += dropAction;
        }
    }
}
