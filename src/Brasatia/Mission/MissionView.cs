/*
 * Main mission screen with four tabs: daily, primary, event and beginner. Initialize builds one
 * MissionData from the model's user missions, keeps it in a static field, and runs each tab's
 * setup coroutine in parallel through UniRx, waiting for all of them to finish. A ReactiveProperty
 * holds the selected tab object; setting it through SelectViewMode makes IsActiveObject show only
 * that tab and hide that tab's own button. The receive-all button sends the close request of
 * whichever tab is currently selected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using ViewBase = CalbeTia.MVC.ViewBase;

namespace Brasatia.Mission
{
    /// <summary>
    /// ミッション機能のメインビュー
    /// </summary>
    public class MissionView : ViewBase
    {
        #region serializeField

        /// <summary>
        /// デイリーミッションビュー
        /// </summary>
        [SerializeField]
        private DailyMissionView dailyMissionView;

        /// <summary>
        /// プライマリーミッションビュー
        /// </summary>
        [SerializeField]
        private PrimaryMissionView primaryMissionView;

        /// <summary>
        /// イベントミッションビュー
        /// </summary>
        [SerializeField]
        private EventMissionView eventMissionView;

        /// <summary>
        /// 初心者ミッションビュー
        /// </summary>
        [SerializeField]
        private BeginnerMissionView beginnerMissionView;

        /// <summary>
        /// While a tab's view is shown, that tab's button is hidden.
        /// </summary>
        [SerializeField] private Button dailyButton;
        [SerializeField] private Button primaryButton;
        [SerializeField] private Button eventButton;
        [SerializeField] private Button beginnerButton;
        /// <summary>
        /// Wired in Initialize to GetAllCategoryClose.
        /// </summary>
        [SerializeField] private Button allReciveButton;
        #endregion

        /// <summary>
        /// ミッションデータ
        /// </summary>
        public static MissionData missionData;

        /// <summary>
        /// ミッションのモデル
        /// </summary>
        private MissionModel model;

        /// <summary>
        /// リアクションプロパティ
        /// </summary>
        private ReactiveProperty<GameObject> reactive = new ReactiveProperty<GameObject>();

        /// <summary>
        /// 表示処理
        /// </summary>
        public void Show(MissionModel model)
        {
            // Must run before Initialize, which reads model.userMission.
            this.model = model;
        }

        /// <summary>
        /// ミッション全体の初期化処理
        /// </summary>
        protected override IEnumerator Initialize()
        {

            // Stored in a static field, so the data is shared through the class rather than this
            // instance.
            missionData = new MissionData(model.userMission);
            List<IEnumerator> viewInitializes = new List<IEnumerator>();


            // Calling an iterator method only creates the enumerator. The tab setups' bodies run
            // later, when WhenAll starts them, which is after the Show calls below have set each
            // tab's model and category.
            viewInitializes.Add(dailyMissionView.Initialize(missionData));
            viewInitializes.Add(primaryMissionView.Initialize(missionData));
            viewInitializes.Add(eventMissionView.Initialize(missionData));
            viewInitializes.Add(beginnerMissionView.Initialize(missionData));

            dailyMissionView.Show(model, MissionCategory.DAILY);
            primaryMissionView.Show(model, MissionCategory.NORMAL);
            eventMissionView.Show(model, MissionCategory.TITLE);
            beginnerMissionView.Show(model, MissionCategory.BEGINNER);

            allReciveButton.onClick.AddListener(GetAllCategoryClose);

            //各ビューのリストをIObservableの配列へ変換して全てが終了するまで待つ。
            yield return Observable
                .WhenAll(viewInitializes.Select(view => Observable.FromCoroutine(_ => view))).ToYieldInstruction();


            //リアクションプロパティを購読
            SceneSystemManager.SetInputBlocking(true);
            reactive.Subscribe((GameObject a) =>
            {
                IsActiveObject(a);
            });

            dailyButton.onClick.AddListener(() => { SelectViewMode(dailyMissionView.gameObject); });
            dailyButton.SetPlaySE(SeId.ID_00003_SELECT);
            primaryButton.onClick.AddListener(() => { SelectViewMode(primaryMissionView.gameObject); });
            primaryButton.SetPlaySE(SeId.ID_00003_SELECT);
            eventButton.onClick.AddListener(() => { SelectViewMode(eventMissionView.gameObject); });
            eventButton.SetPlaySE(SeId.ID_00003_SELECT);
            beginnerButton.onClick.AddListener(() => { SelectViewMode(beginnerMissionView.gameObject); });
            beginnerButton.SetPlaySE(SeId.ID_00003_SELECT);
            // Selecting the daily tab last makes it the first one shown, and activating it starts
            // its countdown through OnEnable.
            SelectViewMode(dailyMissionView.gameObject);

            // Input was blocked only across the subscription and button wiring, which run
            // synchronously within this step.
            SceneSystemManager.SetInputBlocking(false);
        }


        /// <summary>
        /// 表示タブを切り替える
        /// </summary>
        /// <param name="selectObj">選択したオブジェクト</param>
        private void SelectViewMode(GameObject selectObj)
        {
            // Assigning the value notifies the subscription set up in Initialize, which redraws
            // the tabs and buttons.
            reactive.Value = selectObj;
        }


        /// <summary>
        /// 表示オブジェクトの制御
        /// </summary>
        private void IsActiveObject(GameObject value)
        {
            // Everything is reset first: all buttons are shown (beginner only while that tab is
            // not all clear) and all views are hidden. Then the matching view is activated and its
            // button hidden. A value that matches no tab leaves every view hidden.
            dailyButton.gameObject.SetActive(true);
            primaryButton.gameObject.SetActive(true);
            eventButton.gameObject.SetActive(true);
            beginnerButton.gameObject.SetActive(!beginnerMissionView.IsAllClear());
            dailyMissionView.gameObject.SetActive(false);
            primaryMissionView.gameObject.SetActive(false);
            eventMissionView.gameObject.SetActive(false);
            beginnerMissionView.gameObject.SetActive(false);
            if (value == dailyMissionView.gameObject)
            {
                dailyButton.gameObject.SetActive(false);
                value.SetActive(true);
            }
            else if (value == primaryMissionView.gameObject)
            {
                primaryButton.gameObject.SetActive(false);
                value.SetActive(true);
            }
            else if (value == eventMissionView.gameObject)
            {
                eventButton.gameObject.SetActive(false);
                value.SetActive(true);
            }
            else if (value == beginnerMissionView.gameObject)
            {
                beginnerButton.gameObject.SetActive(false);
                value.SetActive(true);
            }
        }


        //UI文字列設定
        protected override IEnumerator InitializeLocalizingUI()
        {
            // There is no localized text to set; it just yields one frame.
            yield return null;
        }


        //リリース
        protected override void Release()
        {
        }


        /// <summary>
        /// すべて受け取るボタンをタブの表示切り替えで行う。
        /// </summary>
        void GetAllCategoryClose()
        {
            // Only the selected tab's rows are claimed, each through that tab's own
            // SendMissionCloseRequest.
            if (reactive.Value == dailyMissionView.gameObject)
            {
                dailyMissionView.SendMissionCloseRequest();
            }
            else if (reactive.Value == primaryMissionView.gameObject)
            {
                primaryMissionView.SendMissionCloseRequest();
            }
            else if (reactive.Value == eventMissionView.gameObject)
            {
                eventMissionView.SendMissionCloseRequest();
            }
            else if (reactive.Value == beginnerMissionView.gameObject)
            {
                beginnerMissionView.SendMissionCloseRequest();
            }
        }
    }
}
