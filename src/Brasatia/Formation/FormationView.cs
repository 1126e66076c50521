/*
 * Sets up the formation screen. It hands the party view to the hotoke list controller and hides
 * that list, gives the confirm sound to the compatibility and help buttons, and initializes the
 * tab control. It then yields to the party view controller, so this view's initialization finishes
 * only after the party list is ready.
 */
using System.Collections;
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia.MVC;

namespace Brasatia.Formation
{
    public class FormationView : ViewBase
    {
        private const int VIEW_PARTY = 0;
        private const int VIEW_HOTOKE_LIST = 1;

        public TabController viewChangeTab;

        public PartyViewController partyViewController;
        public Button compatibilityButton;
        public Button helpButton;

        public HotokeListView hotokeListView;
        public Button returnButton;

        public FormationHotokeListController formationHotokeListController;

        /// <summary>
        /// 初期化処理（非同期）
        /// </summary>
        protected override IEnumerator Initialize()
        {
            // The list controller gets the same party view instance that the party view controller
            // owns, before the list is hidden.
            formationHotokeListController.partyView = partyViewController.partyView;
            formationHotokeListController.gameObject.SetActive(false);
            compatibilityButton.SetPlaySE (SeId.ID_00001_CONFIRM);
            helpButton.SetPlaySE (SeId.ID_00001_CONFIRM);

            // カテゴリ表示初期化
            viewChangeTab.Initialize();

            // Waits for the party list initialization to finish.
            yield return this.partyViewController.Initialize(); // パーティ一覧初期化
        }

        /// <summary>
        /// 表示テキストのローカライズ処理含んだ初期化
        /// </summary>
        /// <returns></returns>
        protected override IEnumerator InitializeLocalizingUI()
        {
            // No localized text to set up. Finishes after one frame.
            yield return null;
        }

        /// <summary>
        /// 解放処理
        /// </summary>
        protected override void Release()
        {
        }
    }
}
