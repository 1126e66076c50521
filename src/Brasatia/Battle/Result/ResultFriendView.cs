/*
 * Shows another player's character icon, level and name on the result screen, with a button to
 * send that player a friend request. Initialize creates the icon from its prefab and subscribes
 * the button, so each click starts CreatePopup. Choosing yes sends a request for otherUserData's
 * user_id. Input is blocked until the response arrives; the popup is then destroyed and a
 * confirmation dialog is shown. Choosing no or closing only destroys the popup.
 */
using System.Collections;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using CalbeTia.MVC;
using Brasatia.Common;
using Brasatia.Friend;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.Friend.Request;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle.Result
{
    /*
     *  招募対象とそのフレンド申請ボタン表示
     */
    public class ResultFriendView : ViewBase
    {
        public OtherUser otherUserData; // フレンド申請する対象のユーザーデータ
        public GameObject hotokeImatgeHolder; // ホトケ画像を格納するトランスフォーム
        public HotokeIcon hotokeIconPref; // ホトケ画像用のプレハブ
        public HotokeIcon hotokeIcon; // ホトケ画像制御用のクラス
        public Text level; // レベル表示用テキスト
        public Text userName; // 名前表示用テキスト
        public Button friendReqButton; // フレンド申請用ボタン
        public FriendConfirmView friendPopupPref; // フレンド申請確認ポップアッププレハブ
        /// <summary>
        /// The open confirmation popup, or null when none exists or the last one was destroyed.
        /// </summary>
        FriendConfirmView popup; // フレンド申請確認ポップアップクラス

        protected override IEnumerator Initialize()
        {
            // ホトケ画像のセット
            hotokeIcon = Instantiate(hotokeIconPref, hotokeImatgeHolder.transform);
            // AddTo(this) ties the click subscription to this component's lifetime.
            friendReqButton.OnClickAsObservable().Subscribe(_ => { StartCoroutine(CreatePopup()); }).AddTo(this);
            yield return null;
        }

        IEnumerator CreatePopup()
        {
            // Unity's overloaded null check treats a destroyed popup as null. This stops a second
            // popup while one is open but lets a later click build a new one.
            if (popup == null)
            {
                popup = Instantiate(friendPopupPref);
                HeaderManager.SetFrontUI(popup.gameObject);
                popup.SetConfirmType(ConfirmType.REQUEST);
                // The popup finishes its own initialization before data and listeners are attached
                // to it.
                yield return StartCoroutine(popup.DoInitialize());
                popup.SetData(new FriendColumnData(ListType.REQUEST, otherUserData));
                popup.AddListenerYes((_, __) =>
                {
                    RequestFriendRequest request = new RequestFriendRequest();
                    request.user_ids = new string[] { otherUserData.user_id };
                    // Input stays blocked until the response callback below unblocks it.
                    SceneSystemManager.SetInputBlocking(true);
                    Protocol_FriendRequest.Send(request, response =>
                    {
                        Destroy(popup.gameObject);
                        SceneSystemManager.SetInputBlocking(false);
                        CommonDialog.ShowConfirmDialog("仏友申請を行いました。");
                    });
                });
                popup.AddListenerCommonClose(_ => { Destroy(popup.gameObject); });
                popup.AddListenerNo((_, __) => { Destroy(popup.gameObject); });
            }
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }
    }
}
