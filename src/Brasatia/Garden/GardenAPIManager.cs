/*
 * Sends garden-related server requests and applies each response to one shared GardenController,
 * its model and its views. Each public Send method builds a request object and passes it to the
 * matching Protocol_* Send with a private receive callback. Each callback first runs the success
 * flag through IsRequestSuccess, which shows the default error dialog and returns early on
 * failure. Otherwise it writes the result into gardenController.model and refreshes the UI, often
 * by starting a controller coroutine through MainThreadDispatcher. Sell and purchase requests
 * block scene input until their response arrives, and isReceived keeps friend visits from
 * overlapping.
 */
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Garden.Furniture;
using Brasatia.Protocol.DataFormat.Common;
using Brasatia.Protocol.Friend.List;
using Brasatia.Protocol.Friend.Request;
using Brasatia.Protocol.Garden;
using Brasatia.Protocol.Garden.Dutyfinish;
using Brasatia.Protocol.Garden.Dutystart;
using Brasatia.Protocol.Garden.Layoutload;
using Brasatia.Protocol.Garden.Layoutstart;
using Brasatia.Protocol.Garden.Layoutupdate;
using Brasatia.Protocol.Garden.Linden;
using Brasatia.Protocol.Garden.Party;
using Brasatia.Protocol.Garden.Post;
using Brasatia.Protocol.Garden.Praise;
using Brasatia.Protocol.Garden.Protect;
using Brasatia.Protocol.Garden.Purchase;
using Brasatia.Protocol.Garden.Sell;
using Brasatia.Protocol.Garden.Visit;
using Brasatia.Protocol.Tutorial.Furniture;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UniRx;

namespace Brasatia.Garden
{
		
	public class GardenAPIManager
    {

        /// <summary>
        /// Target of all response handling; every callback dereferences it, so it must be assigned
        /// before any Send method is called.
        /// </summary>
        public GardenController gardenController;

		
		/// <summary>
		/// Sent as object_type for every sell request built by SendSellRequest.
		/// </summary>
		const int SELL_TYPE_FURNITURE = 8;
		
        /// <summary>
        /// True while a friend visit is in flight. ReseiveGardenVisitRequest clears it on each of
        /// its three exit paths, and SendGardenFriendVisitRequest returns at once while it is true,
        /// so repeated taps send only one visit request.
        /// </summary>
        public bool isReceived { get; private set; }
                //フレンドポイント表示が完了したか
        public bool isFriendCoinPopupClose { get; set; }


        /// <summary>
        /// Callers can yield on this coroutine to wait for the garden data. It resumes one frame at
        /// a time until the callback sets done, which happens after ReceiveGardenRequest has run,
        /// whether or not the request succeeded.
        /// </summary>
        public IEnumerator SendGardenRequest()
        {
            var reqParam = new RequestGarden();

            bool done = false;

            // The callback captures the local done, so each call of the coroutine waits only on
            // its own request.
            Protocol_Garden.Send(reqParam, (responseData) =>
            {
                ReceiveGardenRequest(responseData);
                done = true;
            });

            while (!done)
            {
                yield return null;
            }
        }


        /// <summary>
        /// The garden result is stored in the model first. The is_receivable check below reads it
        /// back from the model rather than from res.
        /// </summary>
        private void ReceiveGardenRequest(ResponseCommon<ResponseGarden> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }
            //本家庭園リクエスト
            gardenController.model.gardenData = res.data.result;
            //ポストボタンを更新
            gardenController.UpdatePostButton();

            gardenController.expController.Init(res.data.result.garden.level, res.data.result.garden.exp);

            //フレンドポイントの取得情報をみて実施
            if (gardenController.model.gardenData.post.is_receivable == 1)
            {
                // When points are receivable, the popup is marked visible and the close flag is
                // cleared before the post request is sent. The flag then stays false until the
                // friend point dialog closes.
                gardenController.viewPopup = true;
                isFriendCoinPopupClose = false;

                SendGardenPostRequest();

            }
            else
            {
                isFriendCoinPopupClose = true;
            }

            // The view update starts right after the post request is sent and does not wait for
            // the post response.
            MainThreadDispatcher.StartCoroutine(gardenController.UpDateViewByReseiveGardenRequest());

            // Passes the server's linden start time to the linden object's GardenObjectController.
            gardenController.lindenObj.GetComponent<GardenObjectController>().SetLindenData(res.data.result.linden.start_at);
        }

        /// <summary>
        ///コイン
        /// </summary>
        public void SendGardenPostRequest()
        {
            var reqParam = new RequestGardenPost();

            Protocol_GardenPost.Send(reqParam, ReseiveGardenPostRequest);
        }

        /// <summary>
        /// Applies received friend points locally instead of fetching the garden again. For
        /// example, furniture_coin 100 with point 20 becomes 120. is_receivable is set to 0 before
        /// UpdatePostButton, so the button no longer shows a pending receipt.
        /// </summary>
        private void ReseiveGardenPostRequest(ResponseCommon<Brasatia.Protocol.Garden.Post.ResponseGardenPost> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }
            gardenController.model.gardenPostData = res.data.result;
            gardenController.model.gardenData.furniture_coin += res.data.result.point;
            gardenController.model.gardenData.post.is_receivable = 0;
            gardenController.UpdatePostButton();

            gardenController.friendPointUIObj.GetComponent<Brasatia.Protocol.Garden.FriendPointController>().ShowFriendPointDialog(true, gardenController.model.gardenPostData, gardenController.model.gardenData);
            // The close action is assigned after the dialog is shown. It undoes the viewPopup and
            // isFriendCoinPopupClose settings made in ReceiveGardenRequest.
            gardenController.friendPointUIObj.GetComponent<Brasatia.Protocol.Garden.FriendPointController>().closeAction = ()=> 
            {
                //ポップアップ非表示
                gardenController.viewPopup = false;
                isFriendCoinPopupClose = true;
            };
        }

        /// <summary>
        /// リンデンの取得
        /// </summary>
        public void SendGardenLindenRequest()
        {
            var reqParam = new RequestGardenLinden();

            Protocol_GardenLinden.Send(reqParam, ReseiveGardenLindenRequest);
        }


        /// <summary>
        /// Logs the three linden result counts. Only quantity reaches the view.
        /// </summary>
        private void ReseiveGardenLindenRequest(ResponseCommon<Brasatia.Protocol.Garden.Linden.ResponseGardenLinden> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }

            Debug.Log("Linden total: " + res.data.result.results.total);
            Debug.Log("Linden loss: " + res.data.result.results.loss);
            Debug.Log("Linden quantity: " + res.data.result.results.quantity);

            gardenController.lindenObj.GetComponent<GardenObjectController>().ViewLindenCountObj(res.data.result.results.quantity);
        }

        /// <summary>
        /// いいね
        /// </summary>
        public void SendGardenPraiseRequest()
        {
            var reqParam = new RequestGardenPraise();

            // Targets the user whose garden is being visited, so gardenVisitData must already hold
            // a successful visit result.
            reqParam.user_id = gardenController.model.gardenVisitData.user_info.user_id;

            Protocol_GardenPraise.Send(reqParam, ReseiveGardenPraiseRequest);
        }
        /// <summary>
        /// Copies the server's praise count instead of adding one locally, so the shown count
        /// matches the server. is_praised is set to 1.
        /// </summary>
        private void ReseiveGardenPraiseRequest(ResponseCommon<ResponseGardenPraise> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }
            gardenController.model.praiseData = res.data.result;
            //いいね数＋１
            gardenController.model.gardenVisitData.others_praise_count = res.data.result.others_praise_count;
            gardenController.model.gardenVisitData.is_praised = 1;

            var gardenVisitUIController = gardenController.gardenVisitUIObj.GetComponent<GardenVisitController>();
            gardenVisitUIController.ShowPraisedResult(true, res.data.result);
        }


        /// <summary>
        /// 家具を売却
        /// @param int furnitureId
        /// </summary>
        public void SendSellRequest(int furnitureId, int sellCount)
        {
            // Builds a goods list with one entry. For example, SendSellRequest(42, 3) sends
            // {object_id 42, object_quantity 3, object_type SELL_TYPE_FURNITURE}.
            var reqParam = new RequestGardenSell();
            List<RequestGardenSellGoods> reqGoods = new List<RequestGardenSellGoods>();
            var data = new RequestGardenSellGoods();
            data.object_id = furnitureId;
            data.object_quantity = sellCount;
            data.object_type = SELL_TYPE_FURNITURE;   //1:仏 2:装備 5:佛のかけら	8:家具
            reqGoods.Add(data);

            reqParam.goods = reqGoods;

            // Input is blocked before sending. DisableBlock is passed as endAction so the response
            // handler can release it.
            EnableBlock();
            Protocol_GardenSell.Send(reqParam, (res) => ReseiveSellRequest(res, DisableBlock));
        }

        private void ReseiveSellRequest(ResponseCommon<ResponseGardenSell> res, System.Action endAction)
        {
            // endAction runs before the success check, so input is unblocked on the failure path
            // too.
            endAction();

            // Success needs both transport success and exchange.status == 1. The && stops at a
            // false IsSuccess, so res.data is not read in that case. Either failure shows the
            // default error dialog.
            if (!IsRequestSuccess(res.IsSuccess && res.data.result.exchange.status == 1))
            {
                return;
            }

            //売却完了ダイアログ表示
            gardenController.ShowFurnitureDetailWindow(FurnitureDialogController.ViewType.SHOP_SELL_FINISH);

        }

        /// <summary>
        /// 家具を購入
        /// @param int furnitureId
        /// @param int purchaseNum
        /// </summary>
        public void SendPurchaseRequest(int furnitureId, int purchaseNum)
        {

            // Same shape as the sell request: one goods entry with the given product id and
            // quantity, sent with input blocked.
            var reqParam = new RequestGardenPurchase();
            List<RequestGardenPurchaseGoods> purchaseList = new List<RequestGardenPurchaseGoods>();
            var data = new RequestGardenPurchaseGoods();
            data.product_id = furnitureId;
            data.quantity = purchaseNum;
            purchaseList.Add(data);
            reqParam.goods = purchaseList;
            EnableBlock();
            // -- 購入 --
            Protocol_GardenPurchase.Send(reqParam, (res) => ReseivePurchaseRequest(res, false, DisableBlock));
        }

        /// <summary>
        /// Shared by single and bulk purchases; isBulk only selects which finish dialog opens.
        /// </summary>
        private void ReseivePurchaseRequest(ResponseCommon<ResponseGardenPurchase> res, bool isBulk, System.Action endAction)
        {
            endAction();

            // Every exchange entry must have status 1. If one item fails, the whole purchase shows
            // the error dialog and grants no experience. LINQ All returns true for an empty
            // exchange list.
            if (!IsRequestSuccess(res.IsSuccess && res.data.result.exchange.All(a => a.status == 1))) // 全て成功した場合
            {
                return;
            }

            //購入完了ダイアログ表示
            gardenController.expController.AddExp(res.data.result.garden);

            // Bulk purchases show SHOP_BULK_FINISH; single purchases show SHOP_BUY_FINISH.
            var type = isBulk ? FurnitureDialogController.ViewType.SHOP_BULK_FINISH : FurnitureDialogController.ViewType.SHOP_BUY_FINISH;

            gardenController.ShowFurnitureDetailWindow(type);
        }

        /// <summary>
        /// Expands a bulk set into one goods entry per furniture id, each with the same quantity.
        /// For example, a bulk holding ids 3, 5 and 9 with purchaseNum 2 sends three entries, each
        /// with quantity 2.
        /// </summary>
        public void SendBulkPurchaseRequest(int bulkId, int purchaseNum)
        {
            // The bulk entry returned by Search is dereferenced at once, so bulkId must exist in
            // ShopBulkData.
            var bulkData = GardenModel.ShopBulkData.Search(bulkId);
            var reqParam = new RequestGardenPurchase();
            var purchaseList = new List<RequestGardenPurchaseGoods>();
            purchaseList = bulkData.shopFurnitureBulk.GetFurnitureIdList().Select(a => new RequestGardenPurchaseGoods { product_id = a, quantity = purchaseNum }).ToList();
            reqParam.goods = purchaseList;
            EnableBlock();     
            Protocol_GardenPurchase.Send(reqParam, (res) => ReseivePurchaseRequest(res, true, DisableBlock));
        }

        /// <summary>
        ///开始的布置
        /// </summary>
        public void SendLayoutStartRequest()
        {
            var reqParam = new RequestGardenLayoutstart();

            Protocol_GardenLayoutstart.Send(reqParam, ReseiveLayoutStartRequest);
        }
        /// <summary>
        /// Stores the layout start data, then starts the view update coroutine.
        /// </summary>
        private void ReseiveLayoutStartRequest(ResponseCommon<ResponseGardenLayoutstart> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }
            gardenController.model.layoutStartData = res.data.result;

            // With no saved favorites, a placeholder is added: layout_id -1 and empty title and
            // timestamp. This guarantees favorites has at least one entry, and
            // ReseiveLayoutSaveRequest writes favorites[0].
            if (res.data.result.favorites.Count == 0)
            {
                var emptyData = new ResponseGardenLayoutstartFavorites();
                emptyData.layout_id = -1;
                emptyData.title = string.Empty;
                emptyData.updated_at = string.Empty;
                gardenController.model.layoutStartData.favorites.Add(emptyData);
            }

            MainThreadDispatcher.StartCoroutine(gardenController.UpDateViewByReseiveLayoutStartRequest());

        }

        /// <summary>
        /// フレンドリストの取得
        /// </summary>
        public void SendGardenFriendRequest()
        {
            var reqParam = new RequestFriendList();
            Protocol_FriendList.Send(reqParam, ReseiveGardenFriendRequest);
        }

        /// <summary>
        /// Stores the friend list in the model, then refreshes the friend view through a coroutine.
        /// </summary>
        private void ReseiveGardenFriendRequest(ResponseCommon<ResponseFriendList> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }
            gardenController.model.gardenFriendData = res.data.result;

            MainThreadDispatcher.StartCoroutine(gardenController.UpDateViewByReseiveGardenFriendRequest());
        }

        /// <summary>
        /// フレンド庭訪問（ランダム含む）
        /// </summary>
        public void SendGardenFriendVisitRequest()
        {

            // Drops the call while a previous visit is still being handled.
            if (isReceived)
            {
                return;
            }

            isReceived = true;

            var reqParam = new RequestGardenVisit();
            // With no selected friend, the visit is random and user_id is sent as an empty string.
            bool isRandom = gardenController.gardenVisitUIObj.selectedFriendData == null;

            reqParam.user_id = isRandom ? string.Empty : gardenController.gardenVisitUIObj.selectedFriendData.user_id;

            // The handler runs as a coroutine because it waits before switching view mode.
            Protocol_GardenVisit.Send(reqParam, (responseData) =>
                    {
                        MainThreadDispatcher.StartCoroutine(ReseiveGardenVisitRequest(responseData, isRandom));
                    });
        }


        private IEnumerator ReseiveGardenVisitRequest(ResponseCommon<ResponseGardenVisit> res,bool isRandom)
        {
            // The target-not-found status is checked before IsRequestSuccess. That case shows its
            // own message about retrying a random visit later, instead of the default error
            // dialog. isReceived is released so a new visit can be tried.
            if (res.status == (int)Consts.ApiStatus.API_STATUS_TARGET_NOT_FOUND_ERROR)
            {
                isReceived = false;
                CommonDialog.ShowConfirmDialog("ランダム訪問出来るユーザがいませんでした。\n時間をおいてランダム訪問してみてください。");
                yield break;
            }
            if (!IsRequestSuccess(res.IsSuccess))
            {
                isReceived = false;
                yield break;
            }

            gardenController.model.gardenVisitData = res.data.result;


            // For a random visit, the user_info from the response becomes selectedFriendData.
            // Later code sees a concrete friend either way.
            gardenController.gardenVisitUIObj.isRandomFriend = isRandom;

            if (isRandom)
            {
                OtherUser other = new OtherUser();
                other = gardenController.model.gardenVisitData.user_info;
                gardenController.gardenVisitUIObj.selectedFriendData = other;

            }

            MainThreadDispatcher.StartCoroutine(gardenController.UpDateViewByReseiveGardenVisitRequest());

            // Waits one second after starting the view update before switching to FRIEND_VISIT.
            // isReceived is cleared only after that, so no second visit can start during the wait.
            yield return new WaitForSeconds(1f);

            gardenController.currentViewModeType = GardenController.ViewModeType.FRIEND_VISIT;
            gardenController.showMenuUI();
            isReceived = false;

        }

        /// <summary>
        ///本召喚開始要求
        /// </summary>
        public void SendDutyStartRequest()
        {
            // Copies each duty member's type and every slot's hotoke_id and slot_id from
            // dutyView.dutyMemberList into the request, keeping list order.
            var reqParam = new RequestGardenDutystart();

            reqParam.member = new List<RequestGardenDutystartMember>();

            foreach (var member in gardenController.dutyView.dutyMemberList)
            {
                var memberData = new RequestGardenDutystartMember();

                memberData.type = member.type;
                memberData.slot = new List<RequestGardenDutystartMemberSlot>();

                foreach (var slotData in member.slot)
                {
                    var slot = new RequestGardenDutystartMemberSlot();

                    slot.hotoke_id = slotData.hotoke_id;
                    slot.slot_id = slotData.slot_id;

                    memberData.slot.Add(slot);
                }
                reqParam.member.Add(memberData);

            }          

            Protocol_GardenDutystart.Send(reqParam, ReseiveGardenDutyStartRequest);

        }
        /// <summary>
        /// 本召喚開始のレスポンスデータのパース
        /// </summary>
        /// <param name="res"></param>
        private void ReseiveGardenDutyStartRequest(ResponseCommon<ResponseGardenDutystart> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }

            // The new finish time is stored in the model and handed to dutyView before the start
            // effect plays. It is also mirrored into the home header data so the banner reflects
            // the running duty.
            gardenController.model.gardenData.duty.finish_at = res.data.result.finish_at;

            gardenController.dutyView.dutyData = gardenController.model.gardenData.duty;
            MainThreadDispatcher.StartCoroutine(gardenController.dutyView.PlayEffectDutyStart(res.data.result));

            //ヘッダバナー更新
            SingletonObject<GameData>.Instance.responseHomeFirst.duty = res.data.result.finish_at;
        }

        /// <summary>
        /// 本召喚終了要求
        /// </summary>
        public void SendDutyFinishRequest()
        {
            var reqParam = new RequestGardenDutyfinish();

            Protocol_GardenDutyfinish.Send(reqParam, ReseiveGardenDutyFinishRequest);

        }
        /// <summary>
        /// An empty string marks "no duty running", both in the header data and in the model's
        /// finish_at.
        /// </summary>
        private void ReseiveGardenDutyFinishRequest(ResponseCommon<ResponseGardenDutyfinish> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }

            //ヘッダバナー更新
            SingletonObject<GameData>.Instance.responseHomeFirst.duty = string.Empty;


            gardenController.model.dutyFinishData = res.data.result;

            gardenController.model.gardenData.duty.finish_at = string.Empty;

            gardenController.dutyView.dutyFinishData = gardenController.model.dutyFinishData;

            gardenController.dutyView.dutyData = gardenController.model.gardenData.duty;

            // Switches to DUTY_SELECT and hides the top view only when not already in that mode.
            // The finish effect plays in either case.
            if (gardenController.currentViewModeType != GardenController.ViewModeType.DUTY_SELECT)
            {
                gardenController.currentViewModeType = GardenController.ViewModeType.DUTY_SELECT;

                gardenController.showMenuUI();
                gardenController.dutyView.HideTopView();
            }

            MainThreadDispatcher.StartCoroutine(gardenController.dutyView.PlayEffectDutyFinish(res.data.result));

        }

        /// <summary>
        /// 本召喚時の陣容更新要求
        /// </summary>
        public void SendGardenPartyUpdateRequest()
        {
            // Sends one party entry per slot in honzonSettingView.tempSlotData, in list order.
            var reqParam = new RequestGardenParty();
            reqParam.party = new List<RequestGardenPartyParty>();

            foreach (var set in gardenController.honzonSettingView.tempSlotData)
            {
                var setValue = new RequestGardenPartyParty();
                setValue.slot_id = set.slot_id;
                setValue.hotoke_id = set.hotoke_id;
                reqParam.party.Add(setValue);

                Debug.Log("sendSlotId: : " + setValue.slot_id);
                Debug.Log("sendHotokeId: : " + setValue.hotoke_id);
            }

            Protocol_GardenParty.Send(reqParam, ReseiveGardenPartyUpdateRequest);
        }

        /// <summary>
        /// On success, the model's party is cleared and rebuilt from the same tempSlotData, not
        /// from the response. UpdatePawns then reads the new party before returning to GARDEN_TOP.
        /// </summary>
        private void ReseiveGardenPartyUpdateRequest(ResponseCommon<Brasatia.Protocol.Garden.Party.ResponseGardenParty> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }
            gardenController.model.gardenData.party.Clear();

            foreach (var set in gardenController.honzonSettingView.tempSlotData)
            {

                var setValue = new Brasatia.Protocol.Garden.ResponseGardenParty();
                setValue.slot_id = set.slot_id;
                setValue.hotoke_id = set.hotoke_id;
                gardenController.model.gardenData.party.Add(setValue);

            }

            gardenController.honzonSettingView.gameObject.SetActive(false);

            gardenController.UpdatePawns();

            gardenController.currentViewModeType = GardenController.ViewModeType.GARDEN_TOP;

            gardenController.showMenuUI();
        }

        public void SendLayoutUpdateRequest()
        {

            // layout_id 0 writes the permanent layout, so no title is needed.
            var reqParam = GenerateLayoutUpdateData();
            reqParam.layout_id = 0; //0:常設  1:保存
            reqParam.title = string.Empty;

            Protocol_GardenLayoutupdate.Send(reqParam, ReseiveLayoutUpdateRequest);
        }

        // 家具のチュートリアル進捗を送る
        public void SendTutorialFurniture(UnityAction callback)
        {
            var reqParam = new RequestTutorialFurniture();
            reqParam.flag = 8192; //ほんぞんのレイアウトを変更する
            // Reuses the layout built for layout updates. Each entry is copied field by field into
            // the tutorial layout type.
            var layoutUpdateData = GenerateLayoutUpdateData();
            reqParam.layout = layoutUpdateData.layout.Select(each => new RequestTutorialFurnitureLayout()
            {
                furniture_id = each.furniture_id,
                direction = each.direction,
                position1 = each.position1,
                position2 = each.position2
            }).ToList();
            
            // The response callback marks FURNITURE tutorial progress locally and then invokes
            // callback.
            Protocol_TutorialFurniture.Send(reqParam, (res) =>
            {
                GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.FURNITURE);
                callback.Invoke();
            });
        }

        /// <summary>
        /// Clearing isChangeLayout records that the current layout has been saved to the server.
        /// </summary>
        private void ReseiveLayoutUpdateRequest(ResponseCommon<ResponseGardenLayoutupdate> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }
            gardenController.isChangeLayout = false;

            gardenController.currentViewModeType = GardenController.ViewModeType.GARDEN_TOP;
            gardenController.showMenuUI();
        }

        public void SendLayoutSaveRequest()
        {

            var reqParam = GenerateLayoutUpdateData();
            // layout_id 1 is the favorite slot that SendGardenLayoutLoadRequest reads back. The
            // title comes from the favorite view's input field.
            reqParam.layout_id = 1; //0:常設  1:お気に入り
            reqParam.title = gardenController.favoriteLayoutView.GetComponent<Garden.FavoriteLayoutController>().layoutTitleInput.text;

            Protocol_GardenLayoutupdate.Send(reqParam, ReseiveLayoutSaveRequest);
        }

        private void ReseiveLayoutSaveRequest(ResponseCommon<ResponseGardenLayoutupdate> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }

            // Updates only the first favorite entry. That entry exists because
            // ReseiveLayoutStartRequest adds a placeholder when the list is empty.
            gardenController.model.layoutStartData.favorites[0].updated_at = res.data.result.updated_at;
            gardenController.favoriteLayoutView.SetActive(false);

            gardenController.currentViewModeType = GardenController.ViewModeType.FURNITURE_EDIT;
            gardenController.showMenuUI();
        }

        /// <summary>
        /// Builds the layout list in this order: floor furniture, then wall furniture, each with
        /// direction and position. Three entries follow that carry only a furniture_id, for the
        /// current wall, floor and background. For example, two floor items and one wall item give
        /// six entries.
        /// </summary>
        private RequestGardenLayoutupdate GenerateLayoutUpdateData()
        {
            var reqParam = new RequestGardenLayoutupdate();

            var furnitureList = new List<RequestGardenLayoutupdateLayout>();

            var layoutFurnitureList = gardenController.model.currentFurnitureList.Select(a => a.GetComponent<GardenObjectController>()).ToList();
            var layoutWallList = gardenController.model.currentWallFurnitureList.Select(a => a.GetComponent<GardenObjectController>()).ToList();

            foreach (var furniture in layoutFurnitureList)
            {
                furnitureList.Add(this.CreateFurnitureLayoutData(furniture));
            }
            foreach (var furniture in layoutWallList)
            {
                furnitureList.Add(this.CreateFurnitureLayoutData(furniture));
            }

            var wall = new RequestGardenLayoutupdateLayout();
            wall.furniture_id = gardenController.model.currentWallId;
            furnitureList.Add(wall);

            var floor = new RequestGardenLayoutupdateLayout();
            floor.furniture_id = gardenController.model.currentFloorId;
            furnitureList.Add(floor);

            var bg = new RequestGardenLayoutupdateLayout();
            bg.furniture_id = gardenController.model.currentBgId;
            furnitureList.Add(bg);

            reqParam.layout = furnitureList;

            return reqParam;
        }


        /// <summary>
        /// The facing direction enum is sent as its int value, with the grid X and Y as position1
        /// and position2.
        /// </summary>
        private RequestGardenLayoutupdateLayout CreateFurnitureLayoutData(GardenObjectController furniture)
        {
            var furnitureData = new RequestGardenLayoutupdateLayout();

            furnitureData.direction = (int)furniture.facingDirection;
            furnitureData.furniture_id = furniture.currentFurnitureData.furniture_id;
            furnitureData.position1 = furniture.currentPosX;
            furnitureData.position2 = furniture.currentPosY;

            return furnitureData;

        }

        /// <summary>
        /// お気に入りレイアウトの読み込み
        /// </summary>
        public void SendGardenLayoutLoadRequest()
        {
            var reqParam = new RequestGardenLayoutload();

            // Loads favorite slot 1, the same id SendLayoutSaveRequest writes to.
            reqParam.layout_id = 1;

            Protocol_GardenLayoutload.Send(reqParam, ReseiveGardenLayoutLordRequest);
        }

        /// <summary>
        /// Converts the loaded entries into ResponseGardenLayout and replaces gardenData.layout. It
        /// then sets isChangeLayout and reruns the garden view update, so the favorite is shown
        /// without fetching the garden again.
        /// </summary>
        private void ReseiveGardenLayoutLordRequest(ResponseCommon<ResponseGardenLayoutload> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }

            var layoutList = new List<ResponseGardenLayout>();
            foreach (var l in res.data.result.layout)
            {
                var layout = new ResponseGardenLayout();
                layout.direction = l.direction;
                layout.furniture_id = l.furniture_id;
                layout.position1 = l.position1;
                layout.position2 = l.position2;
                layoutList.Add(layout);
            }

            gardenController.favoriteLayoutView.SetActive(false);

            gardenController.model.gardenData.layout = layoutList;

            gardenController.isChangeLayout = true;
            MainThreadDispatcher.StartCoroutine(gardenController.UpDateViewByReseiveGardenRequest());

        }

        /// <summary>
        /// フレンド申請を送る
        /// @param id
        /// </summary>
        public void SendFriendRequest(string id)
        {
            // The API takes an array of user ids; this sends a single id.
            var request = new RequestFriendRequest
            {
                user_ids = new string[] { id }
            };
            Protocol_FriendRequest.Send(request, ReceiveFriendRequest);
        }
        /// <summary>
        /// On success, the visited garden's data is marked as a friend and the visit view is
        /// refreshed.
        /// </summary>
        private void ReceiveFriendRequest(ResponseCommon<ResponseFriendRequest> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }
            // フレンド状態を更新
            gardenController.gardenVisitUIObj.gardenVisitData.is_friend = 1;
            gardenController.UpDateViewByReceiveFriendRequest();
        }

        /// <summary>
        ///守る設置しないステータス送る
        /// </summary>
        public void SendSetFurnitureProtectStatusRequest(int furnitureId, bool isProtected)
        {
            var reqParam = new RequestGardenProtect();
            reqParam.furniture_id = furnitureId;
            // Converts the bool to the 1/0 value the request field takes.
            reqParam.is_protect = (isProtected ? 1 : 0);

            Protocol_GardenProtect.Send(reqParam, ReseiveSetFurnitureProtectStatusRequest);
        }

        private void ReseiveSetFurnitureProtectStatusRequest(ResponseCommon<ResponseGardenProtect> res)
        {
            if (!IsRequestSuccess(res.IsSuccess))
            {
                return;
            }

            gardenController.UpdateViewByReceiveSetFurnitureProtectStatusRequest();
        }

        /// <summary>
        /// Shared failure path for every callback: a false flag shows the default error dialog, and
        /// the flag is returned unchanged so callers can return early.
        /// </summary>
        private bool IsRequestSuccess(bool IsSuccess)
        {
            if (IsSuccess == false)
            {
                CommonDialog.ShowDefaultErrorDialog();
            }
            return IsSuccess;
        }

		// api 投稿系の通信はブロックしてからかける
		private void EnableBlock() {
			// Used around sell and purchase requests. The matching DisableBlock runs from the
			// response handler.
			SceneSystemManager.SetInputBlocking(true);
		}
		private void DisableBlock() {
			// Runs at the start of ReseiveSellRequest and ReseivePurchaseRequest, before their
			// success checks.
			SceneSystemManager.SetInputBlocking(false);
		}

	}

}
