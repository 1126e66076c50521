/*
 * Runs a four-tab item list. Static helpers join the user's held currencies, bills and consumables
 * with master data into ItemDetailData lists, and fill a tab with clickable icons. Initialize sets
 * up the tab control, draws the money tab, then subscribes so that each tab selection redraws the
 * chosen tab from current data. Each icon click creates an ItemDetailPopup, hands it the tab's
 * expire callback and links the popup's CLOSE result to EndAction. The popup also uses IsExpireAt
 * to check expiry again when a button is clicked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UniRx;
using UnityEngine;

namespace Brasatia.ItemInventory
{
    public class ItemInventoryView : ViewBase
    {
        // タブのタイプ
        private enum TabType
        {
            Money,
            GrowthHotoke,
            GrowthEquip,
            Other
        }

        [SerializeField]
        private TabController ViewTab;

        [SerializeField]
        private MoneyItemTab moneyItemTab;

        [SerializeField]
        private GrowthHotokeItemTab growthHotokeItemTab;

        [SerializeField]
        private GrowthEquipItemTab growthEquipItemTab;

        [SerializeField]
        private OtherItemTab otherItemTab;

        protected override IEnumerator Initialize()
        {
            // タブの初期化
            ViewTab.Initialize();
            yield return null;

            // The money tab is drawn here directly; the other tabs are drawn only when they are
            // selected.
            moneyItemTab.RenderList();

            // タブ変更時に呼ばれるイベントを登録する
            ViewTab.OnTabSelect
                .Subscribe(selectIdx =>
                {
                    TabSelectChange(selectIdx);
                }).AddTo(this);
            yield return null;
        }

        // タブ切替え時に呼ばれる処理
        private void TabSelectChange(int selectIdx)
        {
            // An index outside 0 to 3 matches no case and redraws nothing.
            switch (selectIdx)
            {
                case (int)TabType.Money:
                    moneyItemTab.RenderList();
                    break;

                case (int)TabType.GrowthHotoke:
                    growthHotokeItemTab.RenderList();
                    break;

                case (int)TabType.GrowthEquip:
                    growthEquipItemTab.RenderList();
                    break;

                case (int)TabType.Other:
                    otherItemTab.RenderList();
                    break;
            }
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
            // nop
        }

        // マスターデータから必要な情報を取得し、UI表示に必要なデータでリストを作成して返す（通貨）
        public static List<ItemDetailData> GetCurrencyItemDetailDatas(int[] types)
        {
            List<ItemDetailData> itemConvertDetailDatas = new List<ItemDetailData>();

            // 通貨データ
            List<UserCurrency> currencyDatas = GameData.Instance.currency;
            foreach (var currencyData in currencyDatas)
            {
                // Assumes every held currency id exists in the currency master, because the result
                // of Find is used without a check.
                CurrencyMaster master = MasterDataManager.Data.Currency.Find(c => (c.currency_id == currencyData.currency_id));

                // Currencies are built with an empty description and a null expiry, so the popup
                // shows the no-limit label for them.
                ItemDetailData data = new ItemDetailData(master.currency_id,
                                                             master.name,
                                                             string.Empty,
                                                             currencyData.quantity,
                                                             null,
                                                             0,
                                                             ItemInventoryController.ItemType.Currency);
                itemConvertDetailDatas.Add(data);
            }

            return itemConvertDetailDatas;
        }

        // マスターデータから必要な情報を取得し、UI表示に必要なデータでリストを作成して返す（証書類）
        public static List<ItemDetailData> GetBillItemDetailDatas(int[] types)
        {
            List<ItemDetailData> itemConvertDetailDatas = new List<ItemDetailData>();

            // 証書データ
            List<UserBill> billDatas = GameData.Instance.bill;
            foreach (var billData in billDatas)
            {
                BillMaster master = MasterDataManager.Data.Bill.Find(b => b.bill_id == billData.bill_id);

                // With types {1,2,3,4}, a bill of master type 7 gets index -1 and is skipped;
                // bills past their date are also left out, so redrawing after expiry removes them.
                int typeFindIdx = Array.IndexOf(types, master.type);
                //  指定のタイプ かつ 有効期限内なら
                if (typeFindIdx != -1 && IsExpireAt(master.expire_at))
                {
                    ItemDetailData data = new ItemDetailData(master.bill_id,
                                                                 master.name,
                                                                 master.description,
                                                                 billData.quantity,
                                                                 master.expire_at,
                                                                 master.type,
                                                                 ItemInventoryController.ItemType.Bill);
                    itemConvertDetailDatas.Add(data);
                }
            }

            return itemConvertDetailDatas;
        }

        // 有効期限内かを返す
        public static bool IsExpireAt(string expire_at)
        {
            // Null か空なら常に有効
            if (string.IsNullOrEmpty(expire_at))
            {
                return true;
            }

            // DateTime.Parse reads the string with the current culture and throws FormatException
            // when the text cannot be parsed; the result is compared against local time.
            DateTime dtExpireAt = DateTime.Parse(expire_at);
            DateTime dtNow = DateTime.Now;

            // The comparison is strict: an item counts as expired at the exact expiry instant.
            return dtNow < dtExpireAt;
        }

        // マスターデータから必要な情報を取得し、UI表示に必要なデータでリストを作成して返す（消費系）
        public static List<ItemDetailData> GetConsumbleItemDetailDatas()
        {
            List<ItemDetailData> itemConvertDetailDatas = new List<ItemDetailData>();

            // 消費系データ
            List<UserConsumable> consumbleDatas = GameData.Instance.consumable;
            foreach (var consumbleData in consumbleDatas)
            {
                // Consumables get a null expiry and no type filter, so every held consumable is
                // listed and IsExpireAt treats it as always usable.
                ConsumableMaster master = MasterDataManager.Data.Consumable.Find(c => (c.consumable_id == consumbleData.consumable_id));
                ItemDetailData data = new ItemDetailData(master.consumable_id,
                                                             master.name,
                                                             master.description,
                                                             consumbleData.quantity,
                                                             null,
                                                             master.type,
                                                             ItemInventoryController.ItemType.Consumable);
                itemConvertDetailDatas.Add(data);
            }

            return itemConvertDetailDatas;
        }

        // リストデータからアイコンを生成して表示する
        public static void RenderIconList(List<ItemDetailData> datas, Transform iconAnchor, GameObject iconPrefab, GameObject popupPrefab, Transform popupAnchor, Action expireAction)
        {
            // 生成する前にすべて削除（リフレッシュ
            DeleteAllIconList(iconAnchor);

            // データから必要な数だけ生成して表示
            foreach (var data in datas)
            {
                // アイコン生成・配置
                GameObject icon = Instantiate(iconPrefab, iconAnchor);
                // After parenting, the icon's local position and scale are reset to the origin and
                // unit scale.
                icon.transform.localPosition = Vector3.zero;
                icon.transform.localScale = Vector3.one;

                // アイコンクラス取得・初期化
                ItemDetailIcon itemIcon = icon.GetComponent<ItemDetailIcon>();
                itemIcon.Render(data);
                itemIcon.button.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);

                // ボタンクリック処理を追加
                itemIcon.button.onClick.AddListener(() =>
                {
                    // ポップアップ生成
                    ItemDetailPopup popup = Instantiate(popupPrefab, popupAnchor).GetComponent<ItemDetailPopup>();
                    // Each click creates a new popup; since C# 5, foreach gives each iteration its
                    // own data variable, so every lambda captures its own item.
                    popup.Initialize();
                    // ポップアップ内容の描画
                    popup.SetView(data);

                    // This can be set after SetView because it is read only when a button is
                    // clicked.
                    popup.ExpireAction = expireAction;

                    // ポップアップの配置
                    popup.transform.localPosition = Vector3.zero;
                    popup.transform.localScale = Vector3.one;

                    // Close時の処理追加
                    popup.OnResult
                        .Where(result => result == CommonPopup.Result.CLOSE)
                        .Subscribe(_ =>
                        {
                            // Where drops every result except CLOSE, and AddTo(popup.gameObject)
                            // ends the subscription when the popup is destroyed.
                            popup.EndAction();
                        })
                        .AddTo(popup.gameObject);
                });
            }
        }

        // 表示中のアイコンをすべて削除する
        public static void DeleteAllIconList(Transform anchor)
        {
            // Counts down so that removing a child never shifts children not yet visited;
            // DestroyImmediate removes them before the new icons are added.
            for (int i = anchor.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(anchor.GetChild(i).gameObject);
            }
        }
    }
}
