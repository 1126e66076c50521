/*
 * Builds the purification dialog's widgets at runtime and holds the current mode. Initialize
 * clones the cancel button into its holder and creates six party member views, three single-mode
 * item windows and one overall item window. It starts every child's initialization and waits for
 * all of them together. The controller reads purifyMode, the member views and the item windows
 * directly, and calls ModeButtonUpdate and SetUpdateItemWindow after each mode change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;

using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using UniRx;


namespace Brasatia.Formation
{
    /// <summary>
    /// 清心ダイアログを管理する
    /// </summary>
    public class PurifyDialogView : ViewBase
    {
        /// <summary>
        /// 清心の浄化モード
        /// </summary>
        public enum PurifyMode
        {
            /// <summary>
            /// 部隊全員
            /// </summary>
            Overall,

            /// <summary>
            /// 単体
            /// </summary>
            Single,
        }

        /// <summary>
        /// 浄化モード
        /// </summary>
        [NonSerialized]
        public PurifyMode purifyMode = PurifyMode.Single;

        /// <summary>
        /// 清心ダイアログのキャンバス
        /// </summary>
        public Canvas canvas;

        /// <summary>
        /// 閉じるボタン
        /// </summary>
        public Button closeButton;

        /// <summary>
        /// いいえボタン
        /// </summary>
        public Button cancelButton;

        /// <summary>
        /// 清心実行ボタン
        /// </summary>
        public Button purifyButton;

        /// <summary>
        /// パーティー全体を浄化ボタン
        /// </summary>
        public Button entirePartyButton;

        /// <summary>
        /// パーティー単体を清心ビュー
        /// </summary>
        public Button entireSingleButton;

        /// <summary>
        /// ショップボタン
        /// </summary>
        public Button shopButton;

        /// <summary>
        /// パーティー全員浄化のビュー
        /// </summary>
        public Transform memberViewHolder;

        /// <summary>
        /// いいえボタン配置先
        /// </summary>
        public Transform canselButtonHolder;

        /// <summary>
        /// パーティー浄化単体でのビュー
        /// </summary>
        public PurifyPartyMemberView purifyPartyMemberViewPrefab;

        /// <summary>
        /// Filled in Initialize with one entry per party slot; index 0 is slot 1.
        /// </summary>
        [NonSerialized]
        public List<PurifyPartyMemberView> purifyMemberViews = new List<PurifyPartyMemberView>();


        /// パーティ・浄化アイテムに関する実装
        public PurifyItemWindowView itemWindowPrefab;

        public Transform singleItemHolder;
        public Transform overallItemHolder;

        /// <summary>
        /// Three windows in GetItemsID order: SUGI, HINOKI, HOO.
        /// </summary>
        [NonSerialized]
        public List<PurifyItemWindowView> singleItemWindows = new List<PurifyItemWindowView>();

        /// <summary>
        /// A separate window shown only in Overall mode. It is created with slotID 3, which
        /// GetItemsID maps to BYAKUDAN.
        /// </summary>
        [NonSerialized]
        public PurifyItemWindowView overallItemWindow;

        protected override IEnumerator Initialize()
        {
            SceneSystemManager.SetInputBlocking(true);

            // The field is overwritten with the clone, so the controller later subscribes to the
            // instantiated button, not the template.
            cancelButton = Instantiate(cancelButton, canselButtonHolder);

            // VIewを初期化する
            var viewInitializes = new List<IEnumerator>();

            // パーティー全員の浄化のビュー
            for (var i = 0; i < 6; i++)
            {
                var view = Instantiate(purifyPartyMemberViewPrefab, memberViewHolder);

                purifyMemberViews.Add(view);
                viewInitializes.Add(view.DoInitialize());
            }

            // 浄化アイテムのビュー
            for (int i = 0; i < 3; i++)
            {
                var view = Instantiate(itemWindowPrefab, singleItemHolder);
                // slotID is set before DoInitialize is called because the window's Initialize uses
                // it to pick its item from GetItemsID.
                view.slotID = i;
                viewInitializes.Add(view.DoInitialize());
                singleItemWindows.Add(view);
            }
            // ウィンドウ間の参照を設定する
            var itemListCount = singleItemWindows.Count;
            for (int i = 0; i < itemListCount; i++)
            {
                // Every single window shares this one list, which the HOO window searches to reach
                // the SUGI and HINOKI windows. The overall window keeps its own empty list.
                singleItemWindows[i].itemList = singleItemWindows;
            }
            // 全体浄化アイテムのビュー
            overallItemWindow = Instantiate(itemWindowPrefab, overallItemHolder);
            overallItemWindow.slotID = singleItemWindows.Count;
            viewInitializes.Add(overallItemWindow.DoInitialize());

            // Single mode is the starting state, so the single windows start enabled and the
            // overall window starts hidden.
            purifyMode = PurifyMode.Single;
            ModeButtonUpdate();
            SetUpdateItemWindow();

            SceneSystemManager.SetInputBlocking(false);
            // Each stored enumerator runs as a coroutine, and this method finishes only when all
            // of them have completed. Input blocking has already been released at this point.
            yield return Observable.WhenAll(viewInitializes.Select(view => Observable.FromCoroutine(_ => view))).ToYieldInstruction();
        }

        /// <summary>
        /// 指定した言語のデータをUIに反映する
        /// </summary>
        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

        /// <summary>
        /// 切りかえボタンを切りかえる
        /// </summary>
        public void ModeButtonUpdate()
        {
            // The button for the current mode is disabled, so only the other mode can be chosen.
            entirePartyButton.interactable = purifyMode != PurifyMode.Overall;
            entireSingleButton.interactable = purifyMode != PurifyMode.Single;
        }

        /// <summary>
        /// 浄化アイテムウィンドウの表示を切りかえる
        /// </summary>
        public void SetUpdateItemWindow()
        {
            // Exactly one side is active: the overall window in Overall mode, the three single
            // windows in Single mode.
            var isDisplay = purifyMode == PurifyMode.Overall;
            overallItemWindow.enabledWindow = isDisplay;
            overallItemWindow.contents.SetActive(isDisplay);

            var itemWindowCount = singleItemWindows.Count;
            for (var i = 0; i < itemWindowCount; i++)
            {
                singleItemWindows[i].enabledWindow = !isDisplay;
                singleItemWindows[i].contents.SetActive(!isDisplay);
            }
        }
    }
}
