/*
 * Top-level view of the upgrade screen: Initialize sets up the hotoke list, equip list and tab
 * controllers, then subscribes to the list's confirm stream so each confirmed hotoke becomes the
 * current selection.
 */
using CalbeTia.MVC;
using Brasatia.Protocol.DataFormat.MandalaData;
using System.Collections;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.Upgrade
{
    public class UpgradeView : ViewBase
    {
        /// <summary>
        /// 縁起物グリッドView
        /// </summary>
        public UpgradeHotokeListController hotokeListController;

        public MandalaBoardController mandalaBoardControllerPref;

        public GameObject mandalaBoardHolder;

        private HotokeData currentSelectHotoke;

        public MandalaBoardController mandalaBoardController;

        protected override IEnumerator Initialize()
        {
            hotokeListController.Initialize();
            equipListController.Initialize();
            viewSelectTab.Initialize();

            // 更新関連
            hotokeListController.onUpgradeConfrim.Subscribe((hotokeData) =>
            {
                SelectHotoke(hotokeData);
            });

            // Yields once, so the coroutine finishes a frame after setup.
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

        private void SelectHotoke(HotokeData hotokeData)
        {
            // Overwrites any earlier choice, so the most recently confirmed hotoke is the one
            // kept.
            currentSelectHotoke = hotokeData;
        }

        public TabController viewSelectTab;

        public UpgradeEquipList equipListController;
    }
}
