/*
 * Drives the screens for visiting another player's garden: the friend list, a visit confirmation
 * view, the visited garden's UI, a praise result bubble and a friend request popup. Initialize
 * wires the button handlers, several of which only invoke public Action fields that the owner has
 * to assign beforehand. Data arrives through SetFriendListData, which rebuilds the list rows, and
 * SetFriendGardenData, which fills the garden UI and must run before praise is pressed. Choosing a
 * user downloads that user's asset bundles before the confirm view opens and selectedFriendData
 * changes; the detail and request buttons then act on that user.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using Brasatia.Friend;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.Friend.List;
using Brasatia.Protocol.Garden.Praise;
using Brasatia.Protocol.Garden.Visit;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    // 親方たちの庭の表示 BaseView
    public class GardenVisitController : ViewBase
    {
        // もどるボタンを押した際の処理
        public Action OnClickBackButton;
        // 褒めるボタンを押した際の処理
        public Action OnClickPraisedButton;

        // 売店から来たときにフレンドを押した際の処理
        public Action OnClickBackFromOtherGardenButton;
        // 売店から来たときにランダムフレンドボタンを押した際の処理
        public Action OnClickRandomVisitButton;
        /// <summary>
        /// Set by SetFriendListData and read by UpdateFriendList, so it must be assigned before any
        /// rebuild, including one triggered by a sort change.
        /// </summary>
        public ResponseFriendList gardenFriendData;
        /// <summary>
        /// Set by SetFriendGardenData; the praise handler reads it without a null check, while the
        /// detail button tolerates null.
        /// </summary>
        public ResponseGardenVisit gardenVisitData;

        // 表示用リストUI
        public GameObject friendListUiObj;
        public GameObject listAnchor;


        public GardenController gardenController;
        /// <summary>
        /// Non-friends at or above this praise count get the failure bubble without a request, e.g.
        /// a count of 10 fails, while friends are never blocked.
        /// </summary>
        public const int PRAISE_LIMIT = 10;
        // 生成物の管理リスト
        public List<GameObject> currentListPrefabs = new List<GameObject>();
        // プレハブ取得用
        public GameObject friendListPrefab;
        public GameObject friendConfirmPopupGObjOriginal;
        /// <summary>
        /// Chooses the view type and friend flag that the detail button passes to ShowConfirmView.
        /// </summary>
        public bool isRandomFriend;
        /// <summary>
        /// Shown while the garden UI is hidden; tapping it restores the UI and hides itself again.
        /// </summary>
        public Image uiOffInputArea;
        // 表示用フレンドリスト
        public List<OtherUser> showFriendList = new List<OtherUser>();
        /// <summary>
        /// Assigned only after a confirm view's downloads finish, so it is null until some user has
        /// been shown.
        /// </summary>
        public OtherUser selectedFriendData;
        public FriendListView friendListView;
        public VisitConfirmView visitConfirmView;
        public FriendGardenUIView friendGardenUIView;
        public FriendPraiseResultView friendPraiseResultView;

        // 初期表示処理
        protected override IEnumerator Initialize()
        {
            // 親方忍法帖UI表示
            yield return friendListView.DoInitialize();
            // Invoking OnClickBackButton while it is unassigned throws, so the owner must set it
            // before the list is closed.
            friendListView.closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
            // 親方忍法帖もどるボタンでViewを非表示
            friendListView.closeButton.onClick.AsObservable().Subscribe(_ =>
            {
                // The list is hidden first and then the owner's back handler runs.
                friendListView.gameObject.SetActive(false);
                OnClickBackButton();
                return;
            });
            // 訪問者確認用のViewを非表示
            visitConfirmView.SetCloseVisitConfirmView(() =>
            {
                // Closing the confirm view takes the same back path as closing the list.
                visitConfirmView.gameObject.SetActive(false);
                OnClickBackButton();
            });
            // 訪問用の庭のUIページ
            friendGardenUIView.backFromVisitButton.SetPlaySE(SeId.ID_00002_CANCEL);
            friendGardenUIView.backFromVisitButton.onClick.AsObservable().Subscribe(_ =>
            {
                OnClickBackFromOtherGardenButton();
                return;
            });
            // UI非表示
            friendGardenUIView.hideMenuButton.SetPlaySE(SeId.ID_00002_CANCEL);
            friendGardenUIView.hideMenuButton.onClick.AsObservable().Subscribe(_ =>
            {
                // Hiding the menu and showing the input area form one toggle, which the tap
                // handler below reverses.
                friendGardenUIView.gameObject.SetActive(false);
                uiOffInputArea.gameObject.SetActive(true);
                return;
            });
            uiOffInputArea.SetPlaySE(SeId.ID_00002_CANCEL);
            uiOffInputArea.OnPointerClickAsObservable().Subscribe(_ =>
            {
                friendGardenUIView.gameObject.SetActive(true);
                uiOffInputArea.gameObject.SetActive(false);
                return;
            });
            // ランダムフレンド戻るボタン処理
            friendGardenUIView.randomVisitButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            friendGardenUIView.randomVisitButton.onClick.AsObservable().Subscribe(_ =>
            {
                OnClickRandomVisitButton();
                return;
            });
            // 詳細表示
            friendGardenUIView.detailButton.onClick.AddListener(() =>
            {
                // For a random visit, the friend flag comes from the visit data: true only when
                // that data exists and is_friend is 1.
                if (isRandomFriend)
                {
                    ShowConfirmView(selectedFriendData, VisitConfirmView.ViewType.FRIEND_RANDOM, gardenVisitData != null && gardenVisitData.is_friend == 1);
                }
                else
                {
                    ShowConfirmView(selectedFriendData, VisitConfirmView.ViewType.FRIEND_DETAIL, true);
                }
                return;
            });
            // リクエスト
            friendGardenUIView.RequestButton.onClick.AddListener(() =>
            {
                // Uses the last user shown in the confirm view, not a user read from the garden
                // data.
                OnProceedToRequestConfirm(selectedFriendData);
                return;
            });
            // 褒めるボタン処理
            friendGardenUIView.praiseButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            friendGardenUIView.praiseButton.onClick.AsObservable().Subscribe(_ =>
            {
                // For example, a non-friend with others_praise_count 10 gets the failure bubble
                // with null data; with 9, or for any friend, the owner's praise handler runs
                // instead.
                if (gardenVisitData.others_praise_count >= PRAISE_LIMIT && gardenVisitData.is_friend == 0)
                {
                    ShowPraisedResult(false, null);
                }
                else
                {
                    OnClickPraisedButton();
                }
                return;
            });
            // Changing the sort rebuilds the whole list from the stored response.
            friendListView.OnChangeSort = UpdateFriendList;

            // 褒めるUIの〇閉じる
            friendPraiseResultView.circleCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
            friendPraiseResultView.circleCloseButton.onClick.AsObservable().Subscribe(_ =>
            {
                friendPraiseResultView.gameObject.SetActive(false);
                return;
            });
            // 褒めるUIの角丸ボタン
            friendPraiseResultView.roundedCornersCloseButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            friendPraiseResultView.roundedCornersCloseButton.onClick.AsObservable().Subscribe(_ =>
            {
                friendPraiseResultView.gameObject.SetActive(false);
                return;
            });
            yield return null;
        }

        // 親方忍法帳のデータ受け取り先
        public void SetFriendListData(ResponseFriendList responseData)
        {
            // The response is stored first because UpdateFriendList reads it.
            gardenFriendData = responseData;
            UpdateFriendList();
        }

        // 親方たちの庭の受け取り先
        public void SetFriendGardenData(ResponseGardenVisit responseData, Sprite[] setIconList)
        {
            gardenVisitData = responseData;
            // Only the name, level, praise state, icon and request button are filled; the Sprite
            // array parameter is not used.
            friendGardenUIView.nameText.text = responseData.user_info.name;
            friendGardenUIView.levelText.text = responseData.user_info.level.ToString();
            // 褒めるボタン
            friendGardenUIView.praiseButton.interactable = responseData.is_praised == 0;
            // 本尊ボタンに本尊の画像をセット
            friendGardenUIView.SetHotokeIcon(responseData.user_info);
            // リクエストボタン
            friendGardenUIView.RequestButton.gameObject.SetActive(!(gardenVisitData.is_friend == 1));
        }

        /// <summary>
        /// Rebuilds the list: it clears the anchor's isMove flag when a GUIObjectController is
        /// present, destroys the previous rows, copies the non-null users, sorts them, then creates
        /// one row per user.
        /// </summary>
        public void UpdateFriendList()
        {
            var guiObjectController = listAnchor.GetComponent<GUIObjectController>();
            if (guiObjectController != null) guiObjectController.isMove = false;
            foreach (var obj in currentListPrefabs)
            {
                // Entries destroyed elsewhere compare equal to null in Unity and are skipped.
                if (obj != null)
                    Destroy(obj);
            }
            currentListPrefabs.Clear();
            showFriendList.Clear();

            // リストを作る
            foreach (var friend in gardenFriendData.users)
            {
                if(friend != null)
                {
                    showFriendList.Add(friend);
                }
            }
            // Sorts showFriendList in place with the list view's ascending or descending setting,
            // so rows follow that order.
            friendListView.friendFilterSettingView.Sort(showFriendList, friendListView.isAscOrDesc);
            if (showFriendList.Count >= 1)
            {
                foreach (var friendData in showFriendList)
                {
                    var script = Instantiate(friendListPrefab, listAnchor.transform).GetComponent<OtherUserInfoSmall>();
                    script.SetData(friendData);

                    // 詳細表示
                    script.OnClick = () =>
                    {
                        ShowConfirmView(friendData, VisitConfirmView.ViewType.VISIT, true);
                    };
                    // Tracked so the next rebuild can destroy this row.
                    currentListPrefabs.Add(script.gameObject);
                }
            }
        }

        /// <summary>
        /// 再びViewを表示する
        /// </summary>
        public void ShowConfirmView(OtherUser fData, VisitConfirmView.ViewType setBgType, bool isFriend)
        {
            // The sound plays at once, while the view opens only after the download coroutine
            // finishes.
            SoundConfigure.Play(SeId.ID_00001_CONFIRM);
            StartCoroutine(ShowConfirmViewIEnumerator(fData, setBgType, isFriend));
        }

        /// <summary>
        /// Collects the user's partner character bundle and, when a favorite equip is set, its
        /// illustration bundle; it waits for all downloads, then fills and shows the confirm view
        /// and records the user.
        /// </summary>
        public IEnumerator ShowConfirmViewIEnumerator(OtherUser fData, VisitConfirmView.ViewType setBgType, bool isFriend)
        {
            List<string> assetlist = new List<string>();
            assetlist.Add(AssetbundleID.CHARACTER_COMMON(fData.partner_id));
            if (fData.favorite_equip_id > 0)
            {
                // Ids above 10000 are reduced by 10000 for the master lookup, e.g. 10025 becomes
                // 25 and 37 stays 37, yet the unreduced id is what gets passed on.
                int id = fData.favorite_equip_id > 10000 ? fData.favorite_equip_id - 10000 : fData.favorite_equip_id;
                EquipMaster eMaster = MasterDataManager.Data.Equip.Find((EquipMaster a) => id == a.equip_id);
                assetlist.AddRange(GetJintsuAssetBundleID(eMaster.hotoke_id, fData.favorite_equip_id, (EquipRarity)eMaster.rarity));
            }
            // SetView runs only after every listed bundle has downloaded.
            yield return StartCoroutine(AssetBundleManager.DownloadAssetBundles(assetlist.ToArray()));
            visitConfirmView.SetView(fData, setBgType, isFriend);
            visitConfirmView.otherUserDetailPopup.friendRequestButton.onClick.AddListener(() =>
            {
                OnProceedToRequestConfirm(selectedFriendData);
            });
            selectedFriendData = fData;
            visitConfirmView.gameObject.SetActive(true);

            yield return null;
        }
        /// <summary>
        /// Picks one bundle id: the icon origin bundle when hotoke_id is 0, a still bundle for
        /// EX_RARE, otherwise a character illustration bundle named by the helper.
        /// </summary>
        public List<string> GetJintsuAssetBundleID(int hotoke_id, int equip_id, EquipRarity rarity)
        {
            List<string> list = new List<string>();
            if (hotoke_id == 0)
            {
                list.Add(AssetbundleID.JINTSU_ICONORIGIN);
            }
            else if (rarity == EquipRarity.EX_RARE)
            {
                // For example, hotoke_id 12 pads to five digits, giving "003_00012_0001".
                string stillAssetName = "003_" + hotoke_id.ToString().PadLeft(5, '0') + "_0001";
                list.Add(AssetbundleID.STILL(stillAssetName));
            }
            else
            {
                string stillAssetName = Helper.Jintsu.GetStillAssetName(equip_id, rarity);
                list.Add(AssetbundleID.CHARACTER_JINTSU(hotoke_id, stillAssetName));
            }
            return list;
        }
        /// <summary>
        /// フレンド申請の確認のためのリクエスト送信確認（リクエスト上限以下）
        /// </summary>
        public void OnProceedToRequestConfirm(OtherUser otherUser)
        {
            CreatefriendConfirmPopupView(otherUser);
        }

        /// <summary>
        /// フレンド申請確認画面の作成
        /// </summary>
        public void CreatefriendConfirmPopupView(OtherUser otherUser)
        {
            // A new popup is instantiated on each call and placed in front through HeaderManager.
            var obj = Instantiate(friendConfirmPopupGObjOriginal);
            HeaderManager.SetFrontUI(obj);
            var confirmView = obj.GetComponent<FriendConfirmView>();
            // The popup is always given the FRIEND list type together with the chosen user.
            FriendColumnData data = new FriendColumnData(global::Brasatia.Friend.ListType.FRIEND, otherUser);

            // 都度Destroy書くのが面倒だから、UnityActionを変数に入れておくことで、使い回しをできるようにする。
            UnityAction _closefriendConfirmPopupAction = () =>
            {
                Destroy(confirmView.gameObject);
            };

            Debug.Log(confirmView != null ? "ある" : "ない");
            confirmView.AddListenerYes((ConfirmType _, object param) =>
            {
                // Sends the request through the garden controller's API manager, then closes the
                // popup.
                gardenController.gardenAPIManager.SendFriendRequest(otherUser.user_id);

                _closefriendConfirmPopupAction();
            });
            confirmView.AddListenerNo((ConfirmType _, object param) =>
            {
                _closefriendConfirmPopupAction();
            });
            confirmView.AddListenerCommonClose((object param) =>
            {
                _closefriendConfirmPopupAction();
            });
            // StartCoroutine runs DoInitialize only up to its first yield, so SetData and
            // SetConfirmType follow without waiting for it to finish.
            StartCoroutine(confirmView.DoInitialize());
            confirmView.SetData(data);
            confirmView.SetConfirmType(ConfirmType.REQUEST);
            confirmView.visible = true;
        }

        /// <summary>
        /// 褒めたときの吹き出しの処理
        /// </summary>
        public void ShowPraisedResult(bool isSuccess, ResponseGardenPraise responseData)
        {
            // Both views are reset so that only the one matching this result is visible.
            friendPraiseResultView.successView.SetActive(false);
            friendPraiseResultView.failedView.SetActive(false);

            friendPraiseResultView.gameObject.SetActive(true);
            if (!isSuccess)
            {
                friendPraiseResultView.failedView.SetActive(true);
            }
            else
            {
                // 褒めるボタンを押せないように
                friendGardenUIView.praiseButton.interactable = false;
                // The success path reads responseData, so it must not be null; only the failure
                // path receives null.
                friendPraiseResultView.getPointText.text = responseData.got_point.ToString();
                if (gardenVisitData.is_friend == 0)
                {
                    // Non-friends see their count against the limit, e.g. "7/10".
                    friendPraiseResultView.limitText.text = responseData.others_praise_count.ToString() + "/" + PRAISE_LIMIT.ToString();
                }
                else
                {
                    // Friends have no limit, so the text is cleared.
                    friendPraiseResultView.limitText.text = string.Empty;
                }
                friendPraiseResultView.successView.SetActive(true);
            }
        }


        /// <summary>
        /// No localized text is set here; it only yields one frame.
        /// </summary>
        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        /// <summary>
        /// Nothing is released; the subscriptions and listeners made in Initialize are left as they
        /// are.
        /// </summary>
        protected override void Release()
        {
        }
    }
} // namespace Brasatia.Garden
