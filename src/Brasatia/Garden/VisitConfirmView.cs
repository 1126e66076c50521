/*
 * Creates the other-user detail popup under a holder and sets up its buttons for the given
 * ViewType. SetCloseVisitConfirmView and SetOnVisit must be called before SetView, because SetView
 * adds those fields' current values as listeners and later changes do not reach buttons already
 * wired. Every close button destroys the popup; for every type except VISIT it first runs the
 * close action. Only VISIT enables the garden button, and the friend request button shows only for
 * FRIEND_DETAIL and FRIEND_RANDOM when the user is not a friend.
 */
using CalbeTia;
using Brasatia.Protocol.DataFormat.Common;
using UnityEngine;

namespace Brasatia.Garden
{
	//訪問確認画面の表示を切り替えている
	public class VisitConfirmView : MonoBehaviour
	{
		public enum ViewType
		{
			VISIT,
			FRIEND_REQUEST,
			FRIEND_DETAIL,
			FRIEND_RANDOM,
		}

		public GameObject otherUserDetailPopupGObjOriginal;

		public GameObject otherUserDetailHolder;

		public GameObject friendConfirmPopupGObjOriginal;

		public GameObject friendConfirmHolder;

		public GameObject friendRequestCompleteGObjOriginal;

		public GameObject friendRequestCompleteHolder;

		[HideInInspector]
		public OtherUserDetailPopup otherUserDetailPopup;

		private UnityEngine.Events.UnityAction onVisit;

		private UnityEngine.Events.UnityAction onFriendConfirmYes;

		private UnityEngine.Events.UnityAction closeVisitConfirmViewAction;

		public void SetView(OtherUser otherUser, ViewType viewType, bool isFriend)
		{
			bool isNotFriend = !isFriend;

			/* ユーザー詳細のセットアップ */
			GameObject gObj = Instantiate(otherUserDetailPopupGObjOriginal);
			gObj.gameObject.transform.SetParent(otherUserDetailHolder.gameObject.transform);
			//ユーザー情報を取得して、画面に設定
			otherUserDetailPopup = gObj.GetComponent<OtherUserDetailPopup>();
			// SetParent keeps the world transform by default, so offsets, scale and position are
			// reset after parenting.
			InitRectTransformStretch(gObj.GetComponent<RectTransform>());
			otherUserDetailPopup.Initialize(otherUser);

			bool IsEnable庭に遊びに行くButton;
			bool IsEnableフレンド登録Button;
			// When true, closing the popup also closes the confirm view; every case sets all three
			// flags.
			bool IsActiveFalse;

			switch (viewType)
			{
				//おともだち画面
				case ViewType.VISIT:
					IsEnableフレンド登録Button = false;
					IsEnable庭に遊びに行くButton = true;
					IsActiveFalse = false;
					break;
				//おともだち一覧画面で詳細を見たとき
				case ViewType.FRIEND_DETAIL:
					IsEnableフレンド登録Button = isNotFriend;
					IsEnable庭に遊びに行くButton = false;
					IsActiveFalse = true;
					break;
				//フレンド申請
				case ViewType.FRIEND_REQUEST:
					IsEnableフレンド登録Button = false;
					IsEnable庭に遊びに行くButton = false;
					IsActiveFalse = true;
					break;
				//ランダム訪問
				case ViewType.FRIEND_RANDOM:
					IsEnableフレンド登録Button = isNotFriend;
					IsEnable庭に遊びに行くButton = false;
					IsActiveFalse = true;
					break;
				default:
					IsEnableフレンド登録Button = false;
					IsEnable庭に遊びに行くButton = false;
					IsActiveFalse = true;
					break;
			}

			UnityEngine.Events.UnityAction onClickAction;
			if (IsActiveFalse == true)
			{
				// The close action runs before the popup is destroyed, and it must already be set.
				onClickAction = new UnityEngine.Events.UnityAction(() =>
				{
					closeVisitConfirmViewAction();
					CloseOtherUserDetailPopup();
				});
			}
			else
			{
				onClickAction = CloseOtherUserDetailPopup;
			}

			otherUserDetailPopup.circleCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
			otherUserDetailPopup.circleCloseButton.onClick.AddListener(onClickAction);
			otherUserDetailPopup.roundedCornersCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
			otherUserDetailPopup.roundedCornersCloseButton.onClick.AddListener(onClickAction);

			otherUserDetailPopup._gardenButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			otherUserDetailPopup._gardenButton.onClick.AddListener(onVisit);
			// Disabling the Button component stops clicks but leaves the button visible, whereas
			// the request button below is hidden with SetActive.
			otherUserDetailPopup._gardenButton.enabled = IsEnable庭に遊びに行くButton;

			otherUserDetailPopup.friendRequestButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			// Only the sound is set here; no click listener is added to this button.
			otherUserDetailPopup.friendRequestButton.gameObject.SetActive(IsEnableフレンド登録Button);
		}

		public void SetCloseVisitConfirmView(UnityEngine.Events.UnityAction action)
		{
			closeVisitConfirmViewAction = action;
		}

		/// <summary>
		/// Canvasの大きさ及び位置を固定して表示するUIコンポーネント(RectTransform)を初期化する
		/// </summary>
		public void InitRectTransformStretch(RectTransform rectTransform)
		{
			// The lower-left corner sits on the anchors' minimum and the upper-right corner one
			// unit beyond their maximum.
			rectTransform.offsetMax = Vector2.one;
			rectTransform.offsetMin = Vector2.zero;
			rectTransform.localScale = Vector3.one;
			rectTransform.localPosition = Vector3.zero;
		}

		/// <summary>
		/// Canvasの大きさ及び位置を固定して表示するUIコンポーネント(RectTransform)を初期化する
		/// </summary>
		public void InitRectTransformCenterMiddle(RectTransform rectTransform)
		{
			// Unlike the stretch version, this leaves the offsets unchanged.
			rectTransform.localScale = Vector3.one;
			rectTransform.localPosition = Vector3.zero;
		}

		public void SetOnVisit(UnityEngine.Events.UnityAction action)
		{
			// The popup is destroyed first, then the caller's action runs.
			onVisit = () =>
			{
				CloseOtherUserDetailPopup();

				action();
			};
		}

		public void CloseOtherUserDetailPopup()
		{
			// Unity destroys the object at the end of the frame, and the field keeps the reference
			// afterwards.
			Destroy(otherUserDetailPopup.gameObject);
		}

		public void SetOnFriendConfirmYes(UnityEngine.Events.UnityAction action)
		{
			onFriendConfirmYes = action;
		}
	}
}
