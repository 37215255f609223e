/*
 * Main layout screen that shows one tab of content and sets which header buttons are visible, both
 * taken from a current config. It can switch to another config and go back one step, remembering
 * only the config it replaced. Entering the state again shows whatever config was current when it
 * last ran.
 */
using System;
using System.Collections.Generic;
using Common.Managers;
using UnityEngine;
using UnityEngine.UI;

namespace States
{
    public class BaseLayoutContent
    {
        public List<GameObject> contents;
        public int tabIndex;

        public BaseLayoutContent(List<GameObject> contents, int tabIndex)
        {
            this.contents = contents;
            this.tabIndex = tabIndex;
        }

        public void Show(bool visible)
        {
            // With three objects and tabIndex 1, Show(true) leaves only the second active, and
            // Show(false) hides all three.
            for (var i = 0; i < contents.Count; i++)
            {
                contents[i].SetActive(visible && i == tabIndex);
            }
        }
    }

    public class BaseLayoutSettings
    {
        public bool showSettings;
        public bool showPlayButton;
        public bool showReturnButton;
        public Action onReturnButton;

        /// <summary>
        /// Builds a new object on every read, so changing one copy leaves later defaults untouched;
        /// the return button is off.
        /// </summary>
        public static BaseLayoutSettings defaultSettings => new BaseLayoutSettings { showSettings = true, showPlayButton = true };
    }

    public class BaseLayoutState : BaseState
    {
        class Config
        {
            public string name;
            public BaseLayoutContent content;
            public BaseLayoutSettings settings;
        }

        public Button settingsButton;
        public Button playButton;
        public Button returnButton;
        public List<GameObject> contents = new List<GameObject>();
        Config config;
        Config previousConfig;

        public override void StartState(object parameter)
        {
            base.StartState(parameter);
            // The first start builds the "main" config on tab 0 of this state's contents; later
            // starts reuse the last config.
            Show(config ?? new Config { name = "main", content = new BaseLayoutContent(contents, 0), settings = BaseLayoutSettings.defaultSettings });
        }

        public void SwitchToOtherConfig(string name, BaseLayoutContent content, BaseLayoutSettings settings)
        {
            // Only one level is kept: after two switches, SwitchBack returns to the middle config,
            // not the first.
            previousConfig = config;
            Show(new Config { name = name, content = content, settings = settings });
        }

        public void SwitchBack()
        {
            // previousConfig is not updated, so a second SwitchBack shows the same config again.
            Show(previousConfig);
        }

        void Show(Config newConfig)
        {
            // The old content is hidden before the new one is shown, so when both use the same
            // objects, the new tab ends up visible.
            config?.content.Show(false);
            config = newConfig;
            config.content.Show(true);
            settingsButton.gameObject.SetActive(config.settings.showSettings);
            playButton.gameObject.SetActive(config.settings.showPlayButton);
            returnButton.gameObject.SetActive(config.settings.showReturnButton);
            // Clearing first leaves exactly one listener; it reads config at click time, so it
            // calls the callback of whichever config is current then.
            returnButton.onClick.RemoveAllListeners();
            returnButton.onClick.AddListener(() => config.settings.onReturnButton?.Invoke());
        }
    }
}
