/*
 * Runs the scenery shop tab. SetView builds the list of buyable scenery from the shop master, and
 * RenderSceneryList turns it into icons; tapping an affordable icon records selectSceneryId and
 * previews its background. The buy button checks the list and the selection, then opens a confirm
 * popup whose buy action sends the purchase request. On success, the coin count held in playerCoin
 * is reduced locally and the header updated. The item then moves to the set tab's list, is removed
 * from this one, and the icons are rebuilt.
 */
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Scenery.Buy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.Scenery
{
    public class SceneryBuy : MonoBehaviour
    {
        [SerializeField]
        private Image BackGroundImage;
        [SerializeField]
        private GameObject ScenerySetTab;
        [SerializeField]
        private Button SetTabButton;
        [SerializeField]
        private Button BuyButton;
        [SerializeField]
        private Transform IconAnchor;
        [SerializeField]
        private Transform PopupAnchor;
        [SerializeField]
        private GameObject SceneryGetComfirmPopup;
        [SerializeField]
        private GameObject SceneryGetCompletePopup;
        [SerializeField]
        private GameObject SceneryIcon;

        /// <summary>
        /// 0 means nothing is selected; CanBuy and SetBackGround both treat it that way.
        /// </summary>
        private int selectSceneryId;
        private List<SceneryData> sceneryBuyList;
        /// <summary>
        /// Read once in Awake, then only reduced locally after each successful purchase.
        /// </summary>
        private int playerCoin;

        private void Awake()
        {
            this.playerCoin = GetCoinQuantity();
            this.UpdateHeaderCoin();
        }

        public void SetView(int[] sceneryIds)
        {
            this.sceneryBuyList = new List<SceneryData>();

            foreach (SceneryShopMaster sceneryShopData in MasterDataManager.Data.ShopScenery)
            {
                // Ids passed in are left out of the shop list.
                if (sceneryIds.Contains(sceneryShopData.scenery_id))
                {
                    continue;
                }

                // A null start_at or end_at sets no limit on that side; otherwise the parsed
                // time's StartCheck or PeriodCheck result decides whether the entry is skipped.
                if (sceneryShopData.start_at != null)
                {
                    var startTime = DateTime.Parse(sceneryShopData.start_at);
                    if (startTime.StartCheck())
                    {
                        continue;
                    }
                }

                if (sceneryShopData.end_at != null)
                {
                    var endTime = DateTime.Parse(sceneryShopData.end_at);
                    if (endTime.PeriodCheck())
                    {
                        continue;
                    }
                }

                // Shop entries with no matching scenery master record are dropped.
                SceneryMaster sceneryMasterData = MasterDataManager.Data.Scenery.Find(s => s.scenery_id == sceneryShopData.scenery_id);
                if (sceneryMasterData != null)
                {
                    SceneryData sceneryData = new SceneryData();
                    sceneryData.id = sceneryMasterData.scenery_id;
                    sceneryData.name = sceneryMasterData.name;
                    // The price is -1 when the exchange data is missing.
                    sceneryData.price = this.GetPrice(sceneryShopData.exchange_id);
                    this.sceneryBuyList.Add(sceneryData);
                }
            }
        }

        public void OnSetTabButtonClicked()
        {
            // Hides this tab, shows the set tab, then refreshes that tab using the user's current
            // scenery id.
            this.gameObject.SetActive(false);
            this.ScenerySetTab.SetActive(true);

            ScenerySet ScenerySetTab = this.ScenerySetTab.GetComponent<ScenerySet>();
            ScenerySetTab.UpdateSceneryNum();
            ScenerySetTab.SetBackGround(SingletonObject<GameData>.Instance.responseHomeFirst.user.scenery_id);
            ScenerySetTab.RenderSceneryList();
            ScenerySetTab.SetScrollListTop();
        }

        public void OnBuyButtonClicked()
        {
            if (this.CanBuy() == false)
            {
                return;
            }

            // The anchor is shown for the popup and hidden again by cancel or by a CLOSE result.
            this.PopupAnchor.gameObject.SetActive(true);
            GameObject Popup = Instantiate(this.SceneryGetComfirmPopup, this.PopupAnchor);
            SceneryGetConfirmPopup popup = Popup.GetComponent<SceneryGetConfirmPopup>();
            popup.transform.localPosition = Vector3.zero;
            popup.transform.localScale = Vector3.one;

            popup.CancelAction += () =>
            {
                this.PopupAnchor.gameObject.SetActive(false);
            };
            // Buy goes straight to the request; the anchor is hidden later by the complete popup
            // or by FailedBuy.
            popup.BuyAction += () =>
            {
                this.SendRequestSceneryBuy();
            };
            popup.Initialize();
            // The selected entry is looked up by id; CanBuy has already required a nonzero
            // selection.
            popup.SetView(this.sceneryBuyList.Find(s => s.id == this.selectSceneryId), this.playerCoin);
            // The CLOSE subscription is tied to the popup object, so it ends when the popup is
            // destroyed.
            popup.OnResult
                .Where((result) => result == Common.CommonPopup.Result.CLOSE)
                .Subscribe(_ =>
                {
                    this.PopupAnchor.gameObject.SetActive(false);
                })
                .AddTo(popup.gameObject);
        }

        private bool CanBuy()
        {
            // The affordability check runs first, so with an empty or unaffordable list the
            // selection message never appears.
            if (this.CanBuyScenery() == false)
            {
                CommonDialog.ShowConfirmDialog("入手できる景観がありません。");
                return false;
            }
            else if (this.selectSceneryId == 0)
            {
                CommonDialog.ShowConfirmDialog("景観を選択してください。");
                return false;
            }

            return true;
        }

        private bool CanBuyScenery()
        {
            // Needs at least one entry with a positive price no greater than the coin count, so -1
            // prices never count. With 300 coins, prices 500 and -1 fail and 200 passes.
            bool result = this.sceneryBuyList.Any(s => s.price > 0 && s.price <= this.playerCoin);
            return result;
        }

        public void RenderSceneryList()
        {
            // Old icons are destroyed before rebuilding, so repeated calls don't stack icons.
            this.DeleteAllList();

            foreach (SceneryData sceneryData in this.sceneryBuyList)
            {
                GameObject obj = Instantiate(this.SceneryIcon, this.IconAnchor);
                SceneryIcon sceneryIcon = obj.GetComponent<SceneryIcon>();
                sceneryIcon.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
                sceneryIcon.transform.localPosition = Vector3.zero;
                sceneryIcon.transform.localScale = Vector3.one;

                // Each icon gets its own copy with the coin unit added, leaving the list entries
                // unchanged.
                SceneryData clone = new SceneryData();
                clone.id = sceneryData.id;
                clone.name = sceneryData.name;
                clone.price = sceneryData.price;
                clone.unit = GetCoinUnit();

                // Only affordable, priced entries get a tap handler; the rest render disabled.
                // With 300 coins, a price of 300 is selectable, while 301 or -1 is not.
                bool canSelect = this.playerCoin >= clone.price && clone.price != -1;
                if (canSelect)
                {
                    sceneryIcon.OnTap += () =>
                    {
                        // Tapping the already selected icon does nothing. Otherwise all highlights
                        // are cleared, this icon is highlighted and its background previewed.
                        if (this.selectSceneryId != sceneryIcon.Data.id)
                        {
                            this.SetAllIconAsSelected(false);
                            sceneryIcon.SetSelected(true);
                            this.selectSceneryId = sceneryIcon.Data.id;
                            this.SetBackGround(sceneryIcon.Data.id);
                        }
                    };

                    // Restores the highlight for a selection that survived a re-render.
                    if (this.selectSceneryId != 0)
                    {
                        if (this.selectSceneryId == clone.id)
                        {
                            sceneryIcon.SetSelected(true);
                        }
                    }
                }

                sceneryIcon.Render(clone, !canSelect, true);
            }
        }

        public void SendRequestSceneryBuy()
        {
            var req = new RequestSceneryBuy
            {
                scenery_id = this.selectSceneryId
            };

            Protocol_SceneryBuy.Send(req, SceneryBuyCallBack, true, 0);
        }

        private void SceneryBuyCallBack(ResponseCommon<ResponseSceneryBuy> res)
        {
            // Only the first exchange entry's status is read: 1 counts as success and any other
            // value as failure.
            int status = res.result.exchange[0].status;
            if (status == 1)
            {
                Debug.Log("Receive ok. res.result=" + JsonUtility.ToJson(res.result));

                // Uses the current selection, so selectSceneryId must not change between sending
                // the request and this callback.
                this.SuccessBuy(this.selectSceneryId);
            }
            else
            {
                var message = "NG get ResponseSceneryBuy. status : " + status.ToString();
                Debug.LogError(message);

                this.FailedBuy();
            }
        }

        private void SuccessBuy(int id)
        {
            SceneryData boughtData = this.sceneryBuyList.Find(d => d.id == id);
            // If the id is no longer in the list, nothing is shown or changed.
            if (boughtData == null)
            {
                return;
            }

            GameObject Popup = Instantiate(this.SceneryGetCompletePopup, this.PopupAnchor);
            SceneryGetCompletePopup popup = Popup.GetComponent<SceneryGetCompletePopup>();
            popup.transform.localScale = Vector3.one;

            popup.CloseAction += () =>
            {
                this.PopupAnchor.gameObject.SetActive(false);
            };
            popup.Initialize();
            popup.SetIcon(boughtData);
            popup.OnResult
                .Where((result) => result == Common.CommonPopup.Result.CLOSE)
                .Subscribe(_ =>
                {
                    this.PopupAnchor.gameObject.SetActive(false);
                })
                .AddTo(popup.gameObject);

            // The coin count is reduced locally by the price rather than read again.
            this.playerCoin -= boughtData.price;
            this.UpdateHeaderCoin();

            ScenerySet ScenerySetContent = this.ScenerySetTab.GetComponent<ScenerySet>();
            ScenerySetContent.AddList(boughtData);
            // Order matters: the item is handed to the set tab, removed here and the selection
            // reset, and only then are the icons rebuilt without it.
            this.sceneryBuyList.RemoveAll(d => d.id == id);
            this.selectSceneryId = 0;
            this.RenderSceneryList();
            // Records the bought scenery as the user's current scenery in the cached home data.
            SingletonObject<GameData>.Instance.responseHomeFirst.user.scenery_id = id;
        }

        private void FailedBuy()
        {
            // Hides the popup anchor before the failure dialog is shown.
            this.PopupAnchor.gameObject.SetActive(false);
            CommonDialog.ShowConfirmDialog("景観購入に失敗しました。");
        }

        public void SetBackGroundSelectId()
        {
            this.SetBackGround(this.selectSceneryId);
        }

        public void SetBackGround(int id)
        {
            // 0 is the no-selection value, so nothing is loaded.
            if (id == 0)
            {
                return;
            }

            // Ids are zero-padded to five digits for both the bundle and the asset name, e.g. 42
            // becomes "00042".
            string sceneryId = string.Format("{0:D5}", id);
            var bgLoad = AssetBundleManager.LoadAssetAsync<Sprite>(
                                            AssetbundleID.BACKGROUND(sceneryId),
                                            sceneryId,
                                            this.SetBackGroundImage);
            // The sprite arrives later, through SetBackGroundImage, once the load finishes.
            StartCoroutine(bgLoad);
        }

        private void SetBackGroundImage(Sprite sprite)
        {
            this.BackGroundImage.sprite = sprite;
        }

        private void DeleteAllList()
        {
            // Walks backwards because DestroyImmediate removes each child at once, which shifts
            // the indices of the children after it.
            for (int Index = this.IconAnchor.childCount - 1; Index >= 0; Index--)
            {
                DestroyImmediate(this.IconAnchor.GetChild(Index).gameObject);
            }
        }

        public int TopIconSetSelected()
        {
            // Highlights only the first icon and makes it the selection. Returns its id, or 0 when
            // there are no icons or the first child has no SceneryIcon.
            if (this.IconAnchor.childCount > 0)
            {
                this.SetAllIconAsSelected(false);
                SceneryIcon sceneryIcon = this.IconAnchor.GetChild(0).gameObject.GetComponent<SceneryIcon>();
                if (sceneryIcon != null)
                {
                    sceneryIcon.SetSelected(true);
                    this.selectSceneryId = sceneryIcon.Data.id;
                    return sceneryIcon.Data.id;
                }
            }
            return 0;
        }

        private void SetAllIconAsSelected(bool selected = true)
        {
            for (int i = 0; i < this.IconAnchor.childCount; i++)
            {
                SceneryIcon sceneryIcon = this.IconAnchor.GetChild(i).gameObject.GetComponent<SceneryIcon>();
                if (sceneryIcon != null)
                {
                    sceneryIcon.SetSelected(selected);
                }
            }
        }

        public int GetPrice(int exchangeId)
        {
            ExchangeMaster exchangeData = MasterDataManager.Data.Exchange.Find(e => e.exchange_id == exchangeId);
            if (exchangeData != null)
            {
                ExchangeFromMaster exchangeFromData = MasterDataManager.Data.ExchangeFrom.Find(ef => ef.from_id == exchangeData.from_id);
                if (exchangeFromData != null)
                {
                    return exchangeFromData.object_quantity;
                }
            }

            // -1 marks a missing exchange or exchange-from record.
            return -1;
        }

        public static int GetCoinQuantity()
        {
            // Coins are the bill with id 1; a user without that bill has 0.
            int playerCoinId = 1;
            UserBill bill = SingletonObject<GameData>.Instance.bill.Find(b => b.bill_id == playerCoinId);
            if (bill == null)
            {
                return 0;
            }
            else
            {
                return bill.quantity;
            }
        }

        public static string GetCoinUnit()
        {
            int playerCoinId = 1;
            BillMaster bill = MasterDataManager.Data.Bill.Find(b => b.bill_id == playerCoinId);
            if (bill == null)
            {
                // The unit is empty when the master has no bill 1.
                return string.Empty;
            }
            else
            {
                return bill.unit;
            }
        }

        private void UpdateHeaderCoin()
        {
            HeaderManager.controller.headerView.textCoin.text = this.playerCoin.ToString();
        }

        public void SetScrollListTop()
        {
            this.StartCoroutine(this.ScrollTop());
        }

        private IEnumerator ScrollTop()
        {
            // Deferred one frame, so it runs after the rest of the current frame's setup.
            yield return null;
            this.IconAnchor.GetComponent<ScrollController>().SetTopItem(0);
        }
    }
}
