/*
 * Runs the SNS link screen by switching between three views: a selection view, a not-linked
 * Twitter view (TypeA) and a linked Twitter view (TypeB). Initialize shows the selection view,
 * gives each button its sound and listener, and spawns one back button under each holder. The only
 * state is the isTwitterAuth flag, which the auth and reset buttons set and the Twitter entry
 * button reads. The LINE and PIN buttons only log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Option
{
    /// <summary>
    /// SNS連携を管理するクラス
    /// </summary>
    public class SNSController : MonoBehaviour
    {
        #region [Assign Buttons]

        // Twitter認証画面へ遷移する際に押下するボタン
        [SerializeField]
        private Button twitterButton;

        // LINE認証へ押下するボタン
        [SerializeField]
        private Button lineButton;

        // PINコード取得ボタン
        [SerializeField]
        private Button getPINCodeButton;

        // Twitter認証ボタン
        [SerializeField]
        private Button authButton;

        // Twitter認証解除ボタン
        [SerializeField]
        private Button resetAuthButton;

        // 所定の画面まで戻るボタン
        [SerializeField]
        private List<Transform> backButtonHolders = new List<Transform>();

        // 所定の画面まで戻るボタン用Prefab
        [SerializeField]
        private Button backButton;
        #endregion

        #region [Find Objects]
        // Twitter認証前か否かの画面オブジェクト
        [SerializeField]
        private GameObject selectView;

        // Twitter認証前画面
        [SerializeField]
        private GameObject twitterAuthViewTypeA;

        // TwitterPUN表示画面
        [SerializeField]
        private GameObject twitterAuthViewTypeB;
        #endregion

        #region パラメーター
        // Twitter連携しているか否か
        private bool isTwitterAuth;
        #endregion
        public void Initialize()
        {
            // Starts from the selection view whatever was left visible in the scene.
            InitView();

            // Every Initialize starts as not linked, so the entry button first opens TypeA.
            isTwitterAuth = false;

            // ボタンのSE制御
            twitterButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            lineButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            getPINCodeButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            authButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            resetAuthButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            
            // Twitter連携画面へ遷移
            twitterButton.onClick.AddListener(() => SwichTwitterView(isTwitterAuth));
            // LINE連携画面へ遷移
            lineButton.onClick.AddListener(() => Debug.Log("TODO: LINE連携処理"));
            // PIN取得を行う
            getPINCodeButton.onClick.AddListener(() => Debug.Log("PINコード取得処理"));
            // Twitter認証を行う
            authButton.onClick.AddListener(() => SwichTwitterView(true));
            // Twitter認証を解除する
            resetAuthButton.onClick.AddListener(() => SwichTwitterView(false));

            // 戻るボタンを各場所に設置する
            int holderCount = backButtonHolders.Count;
            // One back button per holder, so an empty list creates none; each returns to the
            // selection view but leaves isTwitterAuth as it was.
            for (int i = 0; i < holderCount; i++)
            {
                var backButtonInstance= Instantiate(backButton, backButtonHolders[i]);
                backButtonInstance.onClick.AddListener(() => InitView());
                backButtonInstance.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            }
        }

        /// <summary>
        /// Twitter認証画面の遷移処理(認証ボタン押下 / 認証解除)
        /// </summary>
        private void SwichTwitterView(bool auth = false)
        {
            Debug.Log("TODO: Twitter連携処理");

            // The entry button's lambda reads this field at click time, not its value at
            // registration, so its next click opens the view matching the last auth or reset
            // press.
            isTwitterAuth = auth;
            // Exactly one Twitter view stays visible: TypeA when auth is false, TypeB when it is
            // true.
            selectView.SetActive(false);
            twitterAuthViewTypeA.SetActive(!auth);
            twitterAuthViewTypeB.SetActive(auth);
        }
        /// <summary>
        /// 表示画面を遷移する
        /// </summary>
        private void InitView()
        {
            // The inverse of SwichTwitterView: only the selection view is shown.
            selectView.SetActive(true);
            twitterAuthViewTypeA.SetActive(false);
            twitterAuthViewTypeB.SetActive(false);
        }
    }
}
