/*
 * Hooks a CurrencyItemUI up to the currency shop. In Awake, the sibling CurrencyItemUI is
 * initialised with its scriptable object and an add callback that opens the shop on the hard or
 * soft tab. If no ShopManager is registered, or the shop has no item for the object, the whole
 * GameObject is deactivated instead. The static OnAdd either swaps the current layout state's
 * content to the shop, or enters the shop state.
 */
using ModernUI.States;
using States;
using UnityEngine;
using UnityEngine.UI;

namespace Gameplay
{
    using Common.Managers;
    
    [RequireComponent(typeof(CurrencyItemUI))]
    public class ConfigCurrencyItemUIWithShopFragment : MonoBehaviour
    {
        public CurrencyScriptableObject scriptableObject;

        void Awake()
        {
            UpdateCurrencyItem();
        }

        /// <summary>
        /// There are three outcomes. Inside a BaseLayoutState, the shop contents are shown in
        /// place. In any other state, the shop state is set or pushed. If the shop state is already
        /// current, nothing happens.
        /// </summary>
        public static void OnAdd(bool hcFirst = false, bool setState = false)
        {
            if (Manager.Get<StateMachineManager>().currentState is BaseLayoutState)
            {
                // The second argument picks the starting tab: 0 for hard currency and 1 for soft.
                // The contents themselves are taken from the shop state's instance.
                var contents = new BaseLayoutContent(Manager.Get<StateMachineManager>().GetStateInstance<ModernCurrencyShopState>().contents, hcFirst ? 0 : 1);
                var settings = BaseLayoutSettings.defaultSettings;
                // The return button restores the layout's previous configuration through
                // SwitchBack on whatever state is current when it is clicked.
                settings.onReturnButton = () =>
                {
                    (Manager.Get<StateMachineManager>().currentState as BaseLayoutState).SwitchBack();
                };
                settings.showSettings = false;
                settings.showPlayButton = false;
                settings.showReturnButton = true;
                (Manager.Get<StateMachineManager>().currentState as BaseLayoutState).SwitchToOtherConfig("shop", contents, settings);
            }
            else if (!Manager.Get<StateMachineManager>().IsCurrentStateA<ModernCurrencyShopState>())
            {
                // With setState, the current state is replaced. Otherwise the shop is pushed on
                // top, so popping it returns to the caller.
                if (setState)
                {
                    Manager.Get<StateMachineManager>().SetState<ModernCurrencyShopState>(new PauseStateStartParameter
                    {
                        categoryToOpen = hcFirst ? "hard" : "soft"
                    });
                }
                else
                {
                    Manager.Get<StateMachineManager>().PushState<ModernCurrencyShopState>(new PauseStateStartParameter
                    {
                        categoryToOpen = hcFirst ? "hard" : "soft"
                    });
                }
            }
        }
        
        void UpdateCurrencyItem()
        {
            var item = GetComponent<CurrencyItemUI>();
            
            // ShopManager is checked with Contains first, because Get is called on it right after.
            // The deactivate branch covers both a missing manager and an unknown currency item.
            if (Manager.Contains<ShopManager>() && Manager.Get<ShopManager>().GetCurrencyItem(scriptableObject) != null)
            {
                // The tab is chosen by the item's id: only "hard" opens the hard tab, and every
                // other id opens soft.
                var isHc = Manager.Get<ShopManager>().GetCurrencyItem(scriptableObject).id == "hard";
                item.Init(scriptableObject, () => { OnAdd(isHc); });
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }
}
