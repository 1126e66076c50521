/*
 * Handles a group of tabs, each a button paired with a content panel and identified by its index
 * field, not its list position. Awake connects each button and marks the default tab as current.
 * Clicking a tab makes it current and non-interactable, with its selected marker shown. It also
 * shows only that tab's content, then reports the tab's index through onClickTab. Each pair
 * reaches back to its controller to update the current tab when it becomes non-interactable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia
{
    /// <summary>
    /// タブ切り替え（押したタブのコンテンツだけを表示し、そのタブを選択中にする）
    /// </summary>
    public class GUITabController : MonoBehaviour
    {
        /// <summary>
        /// タブの任意設定
        /// </summary>
        [Serializable]
        public class TabOptionals
        {
            public GameObject selectedTab;      // 選択中に表示するタブ
        }

        /// <summary>
        /// タブとコンテンツの組
        /// </summary>
        [Serializable]
        public class TabContentsPair
        {
            public int index;                   // タブ番号（GetActiveTab、onClickTab の値）
            public Button tab;
            public RectTransform contentBody;
            public TabOptionals optionals = new TabOptionals();
            /// <summary>
            /// Set only in Awake. Before Awake, SetTabInteractable(false) changes the look but not
            /// the current tab.
            /// </summary>
            [NonSerialized]
            public GUITabController controller;

            /// <summary>
            /// 選択中のタブは押せなくし、選択中の見た目を出す（選択中にしたタブが現在のタブになる）
            /// </summary>
            public void SetTabInteractable(bool interactable)
            {
                tab.interactable = interactable;
                // Making a tab non-interactable also makes it current. If several are set
                // non-interactable, the last one wins.
                if (!interactable && controller != null)
                {
                    controller._activeTab = index;
                }
                if (optionals.selectedTab != null)
                {
                    optionals.selectedTab.SetActive(!interactable);
                }
            }

            /// <summary>
            /// Hides the button and its selected marker, but leaves the current tab and its content
            /// as they are.
            /// </summary>
            public void SetTabVisible(bool visible)
            {
                tab.gameObject.SetActive(visible);
                if (!visible && optionals.selectedTab != null)
                {
                    optionals.selectedTab.SetActive(false);
                }
            }
        }

        /// <summary>
        /// If no pair has this index, Awake leaves every tab interactable and every content hidden,
        /// and currentBody returns null.
        /// </summary>
        [SerializeField]
        private int _defaultTab = 0;
        public List<TabContentsPair> tabContentsPairs = new List<TabContentsPair>();

        // タブが押された（タブ番号）
        public Action<int> onClickTab = _ => { };

        private int _activeTab;

        /// <summary>
        /// 選択中タブのコンテンツ
        /// </summary>
        public RectTransform currentBody
        {
            get
            {
                // Find returns the first match, so if two pairs share an index, the first one's
                // content is returned.
                var pair = tabContentsPairs.Find(each => each.index == _activeTab);
                return (pair == null) ? null : pair.contentBody;
            }
        }

        public int GetActiveTab()
        {
            return _activeTab;
        }

        private void Awake()
        {
            _activeTab = _defaultTab;
            foreach (var pair in tabContentsPairs)
            {
                var target = pair;
                pair.controller = this;
                pair.tab.onClick.AddListener(() => OnClickTab(target));
                // Every tab except the default becomes interactable, and only the default's
                // content is shown.
                pair.SetTabInteractable(pair.index != _activeTab);
                pair.contentBody.gameObject.SetActive(pair.index == _activeTab);
            }
        }

        private void OnClickTab(TabContentsPair selected)
        {
            // Set before the loop. The selected pair's SetTabInteractable(false) then writes the
            // same value again.
            _activeTab = selected.index;
            foreach (var pair in tabContentsPairs)
            {
                // Pairs are compared by reference, not by index.
                pair.SetTabInteractable(pair != selected);
                pair.contentBody.gameObject.SetActive(pair == selected);
            }
            // Fires after the tab looks and contents are updated. The current tab's button is
            // non-interactable, so clicking it again does not fire this.
            onClickTab(_activeTab);
        }
    }
}
