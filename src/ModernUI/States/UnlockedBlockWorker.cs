/*
 * Sets up the entries of an unlocked block list. When active, Work sets each entry's click to
 * select the block and configures PickableBlock dragging: a drop only counts as a target under a
 * ToolkitModule, a pick freezes the list's ScrollRect, and a drop unfreezes it. Entries that
 * ItemConfig reports as not unlocked get a lock overlay, a toast on click, and dragging turned
 * off. Vertical scrolling is on only when the content is taller than the viewport.
 */
using Gameplay.ModificationEntities;
using UnityEngine;
using UnityEngine.UI;

namespace ModernUI.States
{
    using System;
    using System.Linq;
    using WorkManagement;
    using Gameplay;
    using global::States;
    using Common.Managers;
    public class UnlockedBlockWorker : IWorker<ScrollableListElement>
    {
        public bool active;
        BlockListElement blockElement;
        BlockItemConnector connector;

        public void Init()
        {
        }

        public void Work(ScrollableListElement element)
        {
            if (!active)
            {
                return;
            }

            blockElement = element as BlockListElement;
            connector = element.connector as BlockItemConnector;
            SetButton(blockElement, connector);
            // This runs after SetButton so that, for locked blocks, it can replace the click
            // handler and switch off the picker that SetButton just configured.
            CheckItemConfig();
            
            
            var scroll = connector.GetComponentInParent<ScrollRect>();
            scroll.vertical = !IsContentFit(scroll);
        }

        void SetButton(BlockListElement element, BlockItemConnector connector)
        {
            connector.button.onClick.RemoveAllListeners();
            connector.button.onClick.AddListener(
                () => { Uniblocks.ExampleInventory.HeldBlock = element.id; }
            );
            
            var drag = element.connector.GetComponent<PickableBlock>();

            // When the list fits its viewport there is nothing to scroll, so a drag starts at
            // once. Otherwise the press must be held 0.2 s first.
            var info = new DragInfo
            {
                isTarget = (GameObject g) => IsCorrectTarget(g, element),
                onDrop = (s, r) => OnDrop(s, r, element),
                onPick = _ => OnPick(element),
                getPickTime = () =>
                    IsContentFit(element.connector.GetComponentInParent<ScrollRect>()) ? 0.0f : 0.2f
            };
            
            drag.Init(element.sprite, info);
        }
        
        bool IsContentFit(ScrollRect scroll)
        {
            // Content exactly as tall as the viewport counts as fitting.
            return scroll.content.rect.height <= scroll.viewport.rect.height;
        }

        void OnDrop(bool success, GameObject go, BlockListElement element)
        {
            if (success)
            {
                // Only a successful drop records a CREATED_TOOLKIT_SLOT fact, with the slot object
                // and the block id.
                MonoBehaviourSingleton<GameplayFacts>.get.AddFact(
                    Fact.CREATED_TOOLKIT_SLOT,
                    new ToolkitSlotContext {slot = go, voxel = element.id});
            }
            
            var scroll = element.connector.GetComponentInParent<ScrollRect>();
            // Scrolling is turned back on whether or not the drop succeeded, undoing OnPick.
            scroll.enabled = true;
        }

        void OnPick(BlockListElement element)
        {
            var scroll = element.connector.GetComponentInParent<ScrollRect>();
            // Movement is stopped before disabling, so the list does not keep gliding under the
            // dragged block.
            scroll.StopMovement();
            scroll.enabled = false;
        }
        
        
        bool IsCorrectTarget(GameObject go, BlockListElement element)
        {
            return go.GetComponentInParent<ToolkitModule>() != null;
        }
        
        void CheckItemConfig()
        {
            // If ItemConfig is not registered, no block is treated as locked.
            if (Manager.Contains<ItemConfig>() &&
                !Manager.Get<ItemConfig>().IsUnlocked(blockElement.voxel.GetUniqueKey()))
            {
                connector.lockOverlay.SetActive(true);
                connector.button.onClick.RemoveAllListeners();
                connector.button.onClick.AddListener(
                    () => { Manager.Get<ToastManager>().ShowToast(
                        Manager.Get<TranslationsManager>().GetText("block.locked.toast", "Block not yet unlocked!"), 2); }
                );

                var drag = blockElement.connector.GetComponent<PickableBlock>();
                // Disabling the component stops its Update, so a locked block can never be picked.
                drag.enabled = false;
            }
        }
    }
}
