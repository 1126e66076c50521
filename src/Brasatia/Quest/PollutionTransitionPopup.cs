/*
 * Popup shown after a star jump, with two buttons that both lead to the formation scene. The
 * formation button changes the scene and closes the popup at once. The pollution button runs a
 * coroutine that changes the scene, waits for the transition to end, opens the purify dialog on
 * the party view, and only then closes. Initialize must run before either button responds, and
 * both subscriptions are bound to this object's lifetime through AddTo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Formation;

namespace Brasatia.Quest
{
    /// <summary>
    /// 星ジャンプした時に表示するポップアップ
    /// </summary>
    public class PollutionTransitionPopup : Common.CommonPopup
    {
        /// <summary>
        /// 編成へ行くボタン
        /// </summary>
        [SerializeField]
        public Button formationButton;

        /// <summary>
        /// 汚染トピックへ行くボタン
        /// </summary>
        [SerializeField]
        public Button PollutionButton;


        /// <summary>
        /// 初期化処理
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            this.formationButton
                .OnClickAsObservable()
                .Subscribe(_ =>
            {
                SceneSystemManager.ChangeScene(SceneID.FORMATION);
                Close();
            })
                .AddTo(this);

            this.PollutionButton
            .OnClickAsObservable()
            .Subscribe(_ =>
            {
                // The coroutine runs on this popup, so the popup stays open until the dialog has
                // been shown and Close is called at the end.
                StartCoroutine(JumpPollution());
            })
              .AddTo(this);
        }



        /// <summary>
        /// 編成画面へ遷移し、浄化ダイアログを表示します
        /// </summary>
        /// <returns></returns>
        private IEnumerator JumpPollution()
        {

            SceneSystemManager.ChangeScene(SceneID.FORMATION);

            // 遷移待ち
            yield return SceneSystemManager.WaitForEndTransition();

            // The lookup runs only after the transition has ended, so it searches the scene that
            // was just loaded.
            FindObjectOfType<PartyViewController>().ShowPurifyDialog(true);

            Close();
        }
    }
}
