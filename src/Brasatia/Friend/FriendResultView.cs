/*
 * Shows the result popup after a friend operation. SetResultData activates the background
 * registered for the given ResultType and hides the others. It then hides every message object and
 * re-enables only the one or two that belong to the given MessageType. ResultBgTable and
 * ResultBgPair let the ResultType-to-background mapping be edited as serialized pairs. Every
 * button in the close list hides the whole popup through visible.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia.Object;
using CalbeTia.MVC;
using Serialize;

namespace Brasatia.Friend
{
    /// <summary>
    /// サーバレスポンス結果ごとの背景の辞書用
    /// </summary>
    [Serializable]
    public class ResultBgTable : TableBase<ResultType, GameObject, ResultBgPair>
    {

    }

    /// <summary>
    /// 結果一覧
    /// </summary>
    [Serializable]
    public class ResultBgPair : KeyAndValue<ResultType, GameObject>
    {
        /// <summary>
        /// Passes the key and value straight to the KeyAndValue base.
        /// </summary>
        public ResultBgPair(ResultType key, GameObject value) : base(key, value) { }
    }

    /// <summary>
    /// フレンド申請解除結果画面
    /// </summary>
    public class FriendResultView : ViewBase
    {
        /// <summary>
        /// ×ボタン用リスト
        /// </summary>
        [SerializeField]
        private List<Button> _closeButtonList;

        /// <summary>
        /// 背景の辞書
        /// </summary>
        [SerializeField]
        private ResultBgTable _resultBgTable;

        /// <summary>
        /// 各文言表示用オブジェクト
        /// </summary>
        [SerializeField]
        private GameObject unapprovedText;
        /// <summary>
        /// Each message object is switched off by SetResultData and switched back on only for its
        /// own MessageType case.
        /// </summary>
        [SerializeField]
        private GameObject notfoundText;
        [SerializeField]
        private GameObject notfoundReason;
        [SerializeField]
        private GameObject selfIDText;
        [SerializeField]
        private GameObject tweetCompleteText;
        [SerializeField]
        private GameObject friendMaxText;
        [SerializeField]
        private GameObject requestMaxText;
        [SerializeField]
        private GameObject targetErrorText;
        [SerializeField]
        private GameObject targetErrorReason;
        [SerializeField]
        private GameObject idCopyText;

        /// <summary>
        /// 現状の結果形式
        /// </summary>
        private ResultType _resultType;

        /// <summary>
        /// 表示するメッセージのタイプ
        /// </summary>
        private MessageType _messageType;

        /// <summary>
        /// 結果画面の表示・非表示
        /// </summary>
        public bool visible
        {
            set
            {
                // Write-only: toggles the whole popup's GameObject, including its backgrounds and
                // texts.
                gameObject.SetActive(value);
            }
        }

        /// <summary>
        /// 結果画面の初期設定
        /// </summary>
        public void SetResultData(ResultType result, MessageType message)
        {

            // 結果画面の文言の分岐
            _resultType = result;
            // Both values are only stored here; the rest of this method works from them.
            _messageType = message;

            //背景の辞書のObjectをループから拾う
            Dictionary<ResultType, GameObject> dictionary = _resultBgTable.GetTable();
            // Exactly one background ends up active when the result type is in the table. If it is
            // missing, all backgrounds are hidden.
            foreach (ResultType key in dictionary.Keys)
            {
                if (key != _resultType)
                {
                    dictionary[key].SetActive(false);
                }
                else
                {
                    dictionary[key].SetActive(true);
                }
            }

            // 文言のアクテイブを解除
            unapprovedText.SetActive(false);
            // Every message object is hidden first, so text from an earlier call never stays
            // visible alongside the new one.
            notfoundText.SetActive(false);
            notfoundReason.SetActive(false);
            selfIDText.SetActive(false);
            tweetCompleteText.SetActive(false);
            friendMaxText.SetActive(false);
            requestMaxText.SetActive(false);
            targetErrorText.SetActive(false);
            targetErrorReason.SetActive(false);
            idCopyText.SetActive(false);

            // 条件ごとにアクテイブを更新する
            switch (_messageType)
            {
                // ターゲットのフレンドがマックスで申請を却下したとき
                case MessageType.TARGET_FRIEND_MAX:
                    unapprovedText.SetActive(true);
                    break;

                // 検索でIDが見つからなかったとき
                case MessageType.ID_CONFIRM_REASON:
                    // This case and TARGET_ERROR_REASON show a heading and a reason object
                    // together. The other listed cases show one object.
                    notfoundText.SetActive(true);
                    notfoundReason.SetActive(true);
                    break;

                // 自IDの申請を行おうとしたとき
                case MessageType.ID_CONFIRM_SELF_ID:
                    selfIDText.SetActive(true);
                    break;

                // 仮ツイートが終わったとき
                case MessageType.TWEET_COMPLETE:
                    tweetCompleteText.SetActive(true);
                    break;

                // 自分のフレンドがいっぱいで申請を却下したとき
                case MessageType.SELF_FRIEND_MAX:
                    friendMaxText.SetActive(true);
                    break;

                // 自分の申請がいっぱいで却下したとき
                case MessageType.SELF_REQUEST_MAX:
                    requestMaxText.SetActive(true);
                    break;

                // ターゲット側が申請を却下したとき
                case MessageType.TARGET_ERROR_REASON:
                    targetErrorText.SetActive(true);
                    targetErrorReason.SetActive(true);
                    break;

                // IDをコピーしたとき
                case MessageType.IC_COPY:
                    // Any MessageType without a case here leaves every text hidden, so only the
                    // background shows.
                    idCopyText.SetActive(true);
                    break;

            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected override IEnumerator Initialize()
        {
            // クローズボタンリスナーを追加
            foreach (Button button in _closeButtonList)
            {
                // Every button in the list closes the same popup. No other click handling is
                // attached here.
                button.onClick.AddListener(this.OnClickClose);
            }

            // Initialization needs no further work and finishes after one frame.
            yield return null;
        }

        /// <summary>
        /// 結果画面を閉じる
        /// </summary>
        private void OnClickClose()
        {
            // Hides the popup without clearing the stored result or message type.
            visible = false;
        }

        /// <summary>
        /// 多言語化
        /// </summary>
        protected override IEnumerator InitializeLocalizingUI()
        {
            // No localized text is set up here; the coroutine simply yields once.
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
