/*
 * Runs the mailbox screen. currentDataList holds the full mail list passed to SetListInit or
 * ShowResultDialog, and the rows on screen are rebuilt from it: the receive tab shows mail with an
 * empty received_at and the history tab shows mail that has one. SetListItem and SetListHistory
 * filter and sort that list and pass the result to UpdateMailList, which creates rows through
 * SetListElementData and records them in currentListObjects. Receive buttons turn serial IDs into
 * a JSON array and start the controller's SendReceiveAPI coroutine. ShowResultDialog takes the
 * refreshed list and the per-mail results, then shows a success dialog followed, on confirm, by a
 * failure dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalbeTia;
using CalbeTia.Manager;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;
using System.Text;
using Brasatia.Protocol.Mailbox.Receive;
using Brasatia.Protocol.Home.Info;
using CalbeTia.CommunicationProtocol;
using UniRx;
using Brasatia.Common;
using CalbeTia.MVC;

namespace Brasatia.MailBox
{
    /// <summary>
    /// The displayed rows are the GameObjects listed in currentListObjects, and every rebuild
    /// destroys or reuses exactly those entries.
    /// </summary>
    public class MailBoxView : ViewBase
    {
        /// <summary>
        /// currentViewType holds one of these values, and SetListElementData uses it to pick the
        /// row prefab; the two tab buttons switch between the two list values.
        /// </summary>
        public enum ViewType
        {
            RECEIVE_ITEM_LIST,
            RECEIVE_HISTORY_LIST,
            RECEIVE_DIALOG,
        }

        /// <summary>
        /// 現在のタブ
        /// </summary>
        public ViewType currentViewType = ViewType.RECEIVE_ITEM_LIST;

        /// <summary>
        /// フィルターのバックアップリスト
        /// </summary>
        private List<bool> backupFilterList = new List<bool>()
        {
            true,
            true,
            true,
            true,
            true,
            true,
            true,
            true,
            true,
            true,
        };

        /// <summary>
        /// 現在のフィルターのリスト
        /// </summary>
        private List<bool> currentFilterList = new List<bool>()
        {
            true,
            true,
            true,
            true,
            true,
            true,
            true,
            true,
            true,
            true,
        };

        /// <summary>
        /// フィルター画面
        /// </summary>
        public MailBoxFilterView filterView;

        /// <summary>
        /// Provides item names through GetDataName and runs the receive request coroutine that
        /// SendReceiveAPI returns.
        /// </summary>
        public MailBoxController mailboxController;

        public GameObject gobjPanelGetBox;
        public GameObject gobjPanelHistory;
        public SortButtonGroup sortButton;
        public Button boxCloseButton;
        public Button allReceiveButton;
        public Button historyButton;
        public Button receiveItemListButton;
        public Button dialogCloseButton;
        public Button dialogConfirmButton;
        public Scrollbar receiveScrollBar;
        public Text listNumText;
        public Text dialogText;
        public Text dialogMessageText;
        public GameObject dialogView;
        /// <summary>
        /// Row prefab for unreceived mail; it has a live receive button and a days-left label.
        /// </summary>
        public GameObject listItemPrefab;
        /// <summary>
        /// Row prefab for the history tab; SetListElementData hides its receive button and
        /// days-left label.
        /// </summary>
        public GameObject listAlredyItemPrefab;
        /// <summary>
        /// New rows are instantiated under this object, and their sibling order there is the order
        /// shown on screen.
        /// </summary>
        public GameObject listAnchorObjrect;

        /// <summary>
        /// 現在ソートされている最新のデータリスト
        /// </summary>
        private List<MailBoxData> currentDataList = null;

        /// <summary>
        /// 現在リスト表示されているオブジェクト達
        /// </summary>
        public List<MailBoxItem> currentListObjects = new List<MailBoxItem>();

        /// <summary>
        /// 現在の降順羽生管理用
        /// </summary>
        private SortOrder sortDesc = SortOrder.Descending;

        /// <summary>
        /// ソートフラグ
        /// </summary>
        private bool isSortFlg = false;

        /// <summary>
        /// 受け取りに成功したアイテム郡
        /// </summary>
        private List<MailBoxReceiveData> successDatas = null;

        /// <summary>
        /// 受け取りに失敗したアイテム郡
        /// </summary>
        private List<MailBoxReceiveData> failedDatas = null;

        /// <summary>
        /// Prefabs instantiated under a row's icon for card mail (type 4) and equipment mail (type
        /// 5), in place of a sprite.
        /// </summary>
        public HotokeIcon hotokeIcon;
        public EquipIcon equipIcon;


        /// <summary>
        /// All button listeners are registered once, here, before the first frame yield; calling
        /// viewInitialize again would add duplicate listeners.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            viewInitialize();
            yield return null;

        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {

        }

        // ボタンの押下時に呼ばれている初期化処理群
        private void viewInitialize()
        {
            // Tab buttons and the dialog confirm button get the confirm sound, and both close
            // buttons get the cancel sound.
            SetButtonSE();

            // 閉じるボタン
            boxCloseButton.onClick.AddListener(() =>
            {
                // プロトコル送信中は閉じないようにしているロジック
                var controller = HeaderManager.controller;
                // While either the mailbox fetch or the home-info request is in flight, the click
                // is ignored, so the view cannot close in the middle of a request.
                if (controller.IsDuringProtocol_MailboxFetchSend == true || controller.IsDuringProtocol_HomeInfoSend == true)
                {
                    return;
                }
                // Unity defers Destroy until the end of the frame, so the lines below still run
                // and send the request; the callback only touches the header, not this view.
                Destroy(gameObject);
                var requestParam = new Brasatia.Protocol.Home.Info.RequestHomeInfo();
                Brasatia.Protocol.Home.Info.Protocol_HomeInfo.Send(requestParam, HomeInfoCallBack);
                // This flag is set right after sending and cleared by HomeInfoCallBack when the
                // response arrives, whether or not it has a result.
                controller.SetIsDuringProtocol_HomeInfoSend(true);
            });

            // 一括受け取り
            allReceiveButton.onClick.AddListener(() =>
            {
                // Input is blocked before the request coroutine starts.
                SceneSystemManager.SetInputBlocking(true);
                // The whole list is re-sorted with the current sort property, order and filter, so
                // the IDs are gathered in the order chosen on the sort button.
                var currentSortHotokeDataList = SortButtonGroup.Sort(currentDataList, sortButton.currentSortProperty, sortButton.orderBy, "SerialID", sortButton.currentSortProperty.filter);
                var ids = new List<long>();
                var currentSortHotokeDataListCount = currentSortHotokeDataList.Count;
                for (int i = 0; i < currentSortHotokeDataListCount; i++)
                {
                    MailBoxData data = currentSortHotokeDataList[i];
                    // Mail that already has a received_at value is skipped, so only unreceived
                    // mail is requested.
                    if (string.IsNullOrEmpty(data.data.received_at))
                    {
                        ids.Add(data.data.serial_id);
                    }
                    // Collection stops at 20 IDs. With 35 unreceived mails, one press sends the
                    // first 20 in sort order, and the other 15 stay for a later press.
                    if (ids.Count == 20)
                    {
                        break;
                    }
                }

                // For IDs 5, 12 and 40, the controller receives the string "[5,12,40]".
                var enumrator = mailboxController.SendReceiveAPI(CreateIdsJson(ids));
                StartCoroutine(enumrator);
            });

            // 受け取りボタンリスト
            receiveItemListButton.onClick.AddListener(() =>
            {
                // 現在の見るリストを受け取りリスト
                currentViewType = ViewType.RECEIVE_ITEM_LIST;

                gobjPanelGetBox.gameObject.SetActive(true);
                gobjPanelHistory.gameObject.SetActive(false);

                // The rows are cleared first, so UpdateMailList builds every row from the prefab
                // for the tab now selected.
                ResetList();
                SetListItem();
                // The scrollbar is reset on each tab switch, so the new tab opens at the same
                // scroll position.
                ResetScrollBar();
            });

            // 受け取り履歴リスト
            historyButton.onClick.AddListener(() =>
            {
                // 現在の見るリストを受け取り履歴リスト
                currentViewType = ViewType.RECEIVE_HISTORY_LIST;

                gobjPanelGetBox.gameObject.SetActive(false);
                gobjPanelHistory.gameObject.SetActive(true);

                ResetList();
                SetListHistory();
                ResetScrollBar();
            });

            // ダイアログを閉じるボタン
            dialogCloseButton.onClick.AddListener(() =>
            {
                // Argument 0 always hides the dialog and rebuilds the receive list.
                DialogClose(0);
            });

            dialogConfirmButton.onClick.AddListener(() =>
            {
                // Argument 1 goes on to the failure dialog when this result had any successes.
                DialogClose(1);
            });

            if (sortButton != null)
            {
                sortButton.Initialize();
                // Each sort change rebuilds the receive tab. AddTo(this) disposes the subscription
                // when this component is destroyed.
                sortButton.onSortHotokeList.Subscribe(_ =>
                {
                    SetListItem();
                }).AddTo(this);

                sortButton.changeOrderByBtn.SetPlaySE(SeId.ID_00003_SELECT);
                sortButton.sortBtn.SetPlaySE(SeId.ID_00001_CONFIRM);
            }
        }

        /// <summary>
        /// Brings currentListObjects in line with sortHotokeList. Rows for mail no longer present
        /// are destroyed, rows already present are kept, missing ones are created, and each row is
        /// then moved to its list position.
        /// </summary>
        public virtual void UpdateMailList(List<MailBoxData> sortHotokeList)
        {
            // Rows whose mail object is missing from the new list are found with Except, which
            // compares by MailBoxData equality. They are collected by serial_id so they can be
            // removed below.
            var removeIds = currentListObjects
                .Select(each => each.mailData)
                .Except(sortHotokeList)
                .Select(each => each.data.serial_id)
                .ToList();
            foreach (int id in removeIds)
            {
                var removeObject = currentListObjects.FirstOrDefault(each => each.mailData.data.serial_id == id);
                // All entries with this serial_id are dropped from the tracking list, and the
                // first match found above has its GameObject destroyed.
                currentListObjects.RemoveAll(each => each.mailData.data.serial_id == id);
                Destroy(removeObject.gameObject);
            }

            var count = sortHotokeList.Count;
            for (int i = 0; i < count; i++)
            {
                // An existing row is matched by serial_id, not by object identity, so a refreshed
                // MailBoxData with the same serial keeps its row.
                var targetItem = currentListObjects.FirstOrDefault(each => each.mailData.data.serial_id == sortHotokeList[i].data.serial_id);
                if (targetItem == null)
                {
                    // SetListElementData appends the new row to currentListObjects itself.
                    targetItem = SetListElementData(sortHotokeList[i]);
                }
                // Sibling index follows list position: the third mail in sortHotokeList becomes
                // child 2 under listAnchorObjrect.
                targetItem.transform.SetSiblingIndex(i);
            }
        }


        // ボタンのSE
        void SetButtonSE()
        {
            historyButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            receiveItemListButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            boxCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
            dialogCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
            dialogConfirmButton.SetPlaySE(SeId.ID_00001_CONFIRM);
        }


        /// <summary>
        /// ホーム画面遷移する前にホーム画面の情報を更新する。
        /// </summary>
        void HomeInfoCallBack(ResponseCommon<ResponseHomeInfo> res)
        {
            // On a null result the view is already destroyed and the header display is left as it was.
            if (res.data.result == null)
            {
                // A null result is logged, and the in-flight flag is still cleared so the header
                // does not stay in the sending state.
                Debug.LogError("NG get ResponseHome.");
                HeaderManager.controller.SetIsDuringProtocol_HomeInfoSend(false);
                return;
            }

            Debug.Log("Receive ok. res.result=" + JsonUtility.ToJson(res.data.result));
            var controller = HeaderManager.controller;
            // The header's letter and receive indicators are updated from the response's news and
            // mailbox values before the flag is cleared.
            controller.DisplayLetter(res.data.result.news);
            controller.DisplayReceive(res.data.result.mailbox);
            controller.SetIsDuringProtocol_HomeInfoSend(false);

        }


        /// <summary>
        /// ダイアログ画面を閉じる処理
        /// </summary>
        /// <param name="patternFlg">1の場合は成功ダイアログの確認として失敗ダイアログを続けて表示する</param>
        public void DialogClose(int patternFlg)
        {
            // 受け取りが成功したら失敗を確認するダイアログが出る
            if (patternFlg == 1 && successDatas.Count > 0)
            {
                // After successDatas is cleared, the next confirm takes the else branch. The order
                // is success dialog, then failure dialog, then close with a list rebuild.
                successDatas.Clear(); // 成功リストをクリア
                // ShowFailDialog hides the dialog itself when there are no failures.
                ShowFailDialog();
            }
            else
            {
                // Closing rebuilds the receive list, so rows received in this round are gone once
                // the dialog disappears.
                dialogView.SetActive(false);
                ResetList();
                SetListItem();
                return;
            }
        }

        /// <summary>
        /// リスト画面のリセット
        /// </summary>
        public void ResetList()
        {
            // ここでリストに表示されているアイテム達を破棄しておく
            var count = currentListObjects.Count;
            // Each row's GameObject is destroyed, and the list is then emptied, so UpdateMailList
            // starts with nothing to reuse.
            for (int i = 0; i < count; i++)
            {
                MailBoxItem item = currentListObjects[i];
                Destroy(item.gameObject);
            }
            currentListObjects.Clear();
        }

        /// <summary>
        /// APIから取得したデータをセットする
        /// </summary>
        public void SetListInit(List<MailBoxData> dataList)
        {
            // The caller's list is kept by reference, and every later tab switch and rebuild
            // filters this same list.
            currentDataList = dataList;
            // New data always lands on the receive tab, whichever tab was open before.
            currentViewType = ViewType.RECEIVE_ITEM_LIST;

            ResetList();
            SetListItem();
        }

        public void SetListHistory()
        {
            // The history tab hides bulk receive, history and sort, and shows only the button back
            // to the receive list.
            allReceiveButton.gameObject.SetActive(false);
            historyButton.gameObject.SetActive(false);
            sortButton.gameObject.SetActive(false);
            receiveItemListButton.gameObject.SetActive(true);

            // Only mail that has a received_at value is history.
            var stockHistoryDatas = currentDataList.Where(a => !string.IsNullOrEmpty(a.data.received_at)).ToList();

            stockHistoryDatas.Sort((data1, data2) => {
                // data2 is compared to data1, so the newest receipt comes first. DateTime.Parse
                // reads the text with the current culture.
                var result = DateTime.Compare(DateTime.Parse(data2.data.received_at), DateTime.Parse(data1.data.received_at));
                // Mails received at the same time are ordered by serial_id, highest first.
                result = result == 0 ? data2.data.serial_id.CompareTo(data1.data.serial_id) : result;
                return result;
            });

            // The date-ordered list then goes through SortButtonGroup.Sort with a null filter, so
            // the sort button's filter is not passed in for history.
            var currentSortHotokeDataList = SortButtonGroup.Sort(stockHistoryDatas, sortButton.currentSortProperty, sortButton.orderBy, "SerialID", null);

            UpdateMailList(currentSortHotokeDataList);

            // The history tab shows no count.
            listNumText.text = string.Empty;
        }

        /// <summary>
        /// 受取可能な受取データと名前データのセット
        /// </summary>
        public void SetListItem()
        {
            // SetListItem clears rows itself, so a caller that already called ResetList just runs
            // it a second time on an empty list.
            ResetList();
            allReceiveButton.gameObject.SetActive(true);
            historyButton.gameObject.SetActive(true);
            sortButton.gameObject.SetActive(true);
            receiveItemListButton.gameObject.SetActive(false);

            // 受け取ってないアイテム
            var stockDatas = currentDataList.Where(a => string.IsNullOrEmpty(a.data.received_at)).ToList();

            // Unlike history, the receive tab applies the sort button's current filter.
            var currentSortHotokeDataList = SortButtonGroup.Sort(stockDatas, sortButton.currentSortProperty, sortButton.orderBy, "SerialID", sortButton.currentSortProperty.filter);

            UpdateMailList(currentSortHotokeDataList);

            // The count is the number of rows built, which is the unreceived mail that passed the
            // filter.
            listNumText.text = currentListObjects.Count.ToString();
        }

        /// <summary>
        /// リストエレメントを作成してマスターからの情報を入れたり、受け取りボタンにActionを登録したりなどしています
        /// </summary>
        /// <param name="setData"></param>
        private MailBoxItem SetListElementData(MailBoxData setData)
        {
            MailBoxItem SetElement = null;
            // The tab selected when the row is created decides the prefab and which fields are
            // filled.
            switch (currentViewType)
            {
                case ViewType.RECEIVE_ITEM_LIST:
                    SetElement = Instantiate(listItemPrefab, listAnchorObjrect.transform).GetComponent<MailBoxItem>();
                    // 受け取り日
                    var createTime = DateTime.Parse(setData.data.created_at);
                    var expireTime = DateTime.Parse(setData.data.expire_at);
                    // An expire_at equal to 2000-01-01 00:00:00 is shown as "---" instead of a day
                    // count.
                    var isNoLimitExpire = expireTime == DateTime.Parse("2000-01-01 00:00:00");
                    var baseTime = DateTime.Now;
                    // TimeSpan.Days drops the fractional day: an expiry 2 days 23 hours away shows
                    // 2, and one 5 hours away shows 0.
                    TimeSpan ts = expireTime - baseTime;
                    SetElement.dateTimeText.text = createTime.ToString("yyyy/MM/dd HH:mm:ss");
                    SetElement.limitDayCountText.text = isNoLimitExpire ? "---" : ts.Days.ToString();
                    SetElement.receiveButton.gameObject.SetActive(true);
                    // The lambda captures setData, so each row's receive button sends its own
                    // mail's serial_id.
                    SetElement.receiveButton.onClick.AddListener(() =>
                    {
                        ClickListReceiveButton(setData);
                    });
                    break;

                case ViewType.RECEIVE_HISTORY_LIST:
                    SetElement = Instantiate(listAlredyItemPrefab, listAnchorObjrect.transform).GetComponent<MailBoxItem>();
                    // 受け取り日
                    var receivedTime = DateTime.Parse(setData.data.received_at);
                    SetElement.dateTimeText.text = receivedTime.ToString("yyyy/MM/dd HH:mm:ss");
                    // History rows have no receive action and no days-left label.
                    SetElement.receiveButton.gameObject.SetActive(false);
                    SetElement.limitDayCountText.gameObject.SetActive(false);
                    break;
            }
            // Storing mailData is what lets UpdateMailList match this row by serial_id later.
            SetElement.mailData = setData;
            // Scale is forced to one and z to zero under listAnchorObjrect, while x and y keep
            // their instantiated values.
            SetElement.transform.localScale = new Vector3(1, 1, 1);
            SetElement.transform.localPosition = new Vector3(SetElement.transform.localPosition.x, SetElement.transform.localPosition.y, 0);

            // 受け取るアイテム名
            var settingDataName = mailboxController.GetDataName(setData.data.object_id, setData.data.object_type);
            SetElement.itemName.text = settingDataName;

            // 個数
            SetElement.itemNum.text = setData.data.quantity.ToString();

            // 送り主
            SetElement.reasonText.text = setData.data.from_name;

            // The row is registered before its icon loads, so it is tracked even while the icon is
            // still loading.
            currentListObjects.Add(SetElement);
            LoadImage(SetElement.gameObject, setData);
            return SetElement;
        }

        /// <summary> 画像設定してます。 </summary>
        private void LoadImage(GameObject settingPrefab, MailBoxData setData)
        {
            var objectId = setData.data.object_id.ToString();
            // Looks up the row's child named IconImage and its ReceiveIconImage component.
            var icon = settingPrefab.transform.Find("IconImage").GetComponent<ReceiveIconImage>();
            // Types 1, 9, 10 and 11 load one fixed sprite each. Types 2 and 3 build the name from
            // object_id, so object_id 15 of type 3 loads consumable_15. Types 6 and 8 use
            // object_id as the file name, types 4 and 5 get an instantiated icon, and 0, 7 and
            // other values load nothing.
            switch (setData.data.object_type)
            {
                case 0: // 0:未使用)ジュエル
                    break;
                case 1:　//1:豊受
                    icon.assetBundleID = AssetbundleID.COMMON;
                    icon.atlasName = "Common";
                    icon.fileName = "item_houjyu_big";
                    icon.Load();
                    break;
                case 2: //2:請求書
                    icon.assetBundleID = AssetbundleID.COMMON;
                    icon.atlasName = "Common";
                    icon.fileName = $"bill_{objectId}";
                    icon.Load();
                    break;
                case 3: //3:消費アイテム
                    icon.assetBundleID = AssetbundleID.COMMON;
                    icon.atlasName = "Common";
                    icon.fileName = $"consumable_{objectId}";
                    icon.Load();
                    break;
                case 4: //4:カード
                    LoadSettingImageIcon(setData.data.object_type, icon, setData);
                    break;
                case 5: //5:装備
                    LoadSettingImageIcon(setData.data.object_type, icon, setData);
                    break;
                case 6: //6:座席
                    // Seat icons set no atlasName, so the component keeps the atlas value it
                    // already holds.
                    icon.assetBundleID = AssetbundleID.SEATICON;
                    icon.fileName = $"{objectId}";
                    icon.Load();
                    break;
                case 7: //7:未使用)ユーAP
                    break;
                case 8: //8:家具
                    icon.assetBundleID = AssetbundleID.GARDEN_FURNITURES;
                    icon.atlasName = "Furnitures";
                    icon.fileName = $"{objectId}";
                    icon.Load();
                    break;
                case 9: //9:景観
                    icon.assetBundleID = AssetbundleID.COMMON;
                    icon.atlasName = "Common";
                    icon.fileName = $"item_landscape_big";
                    icon.Load();
                    break;
                case 10: //10:ストーリー
                    icon.assetBundleID = AssetbundleID.COMMON;
                    icon.atlasName = "Common";
                    icon.fileName = $"item_story_big";
                    icon.Load();
                    break;
                case 11: //11:シーン
                    icon.assetBundleID = AssetbundleID.COMMON;
                    icon.atlasName = "Common";
                    icon.fileName = $"item_scene_big";
                    icon.Load();
                    break;
                default:
                    break;
            }
        }

        public void LoadSettingImageIcon(int object_type, ReceiveIconImage icon, MailBoxData setData)
        {
            // The common prefab bundle download is started but not awaited; the icon below is
            // instantiated in the same frame.
            StartCoroutine(AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.COMMON_PREFAB }));
            // Only the ReceiveIconImage component is disabled, so the icon instantiated under its
            // transform becomes the visual.
            icon.enabled = false;

            switch (object_type)
            {
                case 4: //4:カード
                    var newHotokeIcon = Instantiate(hotokeIcon, icon.transform);
                    newHotokeIcon.Load(HotokeData.GetMasterData(setData.data.object_id), false);
                    break;
                case 5: //5:装備
                    var newEquipIcon = Instantiate(equipIcon, icon.transform);
                    var equipMaster = EquipData.GetMasterDataWithEquipId(setData.data.object_id);
                    newEquipIcon.Load(equipMaster);
                    // SimpleIconView is called on newEquipIcon, the instance just created.
                    newEquipIcon.SimpleIconView();
                    break;
            }

        }

        /// <summary>
        /// リストの中のリストの「受け取る」ボタンにアクションで登録されているもの
        /// </summary>
        private void ClickListReceiveButton(MailBoxData clickListData)
        {
            // A single row's receive sends a one-element array, for example "[42]", through the
            // same path as bulk receive.
            SceneSystemManager.SetInputBlocking(true);
            List<long> ids = new List<long>();
            ids.Add(clickListData.data.serial_id);

            var enumrator = mailboxController.SendReceiveAPI(CreateIdsJson(ids));
            StartCoroutine(enumrator);
        }


        // jsonを渡すための文字列作成
        public string CreateIdsJson(List<long> ids)
        {
            // Builds the JSON array by hand, with a comma before every element after the first: an
            // empty list gives "[]" and one ID 7 gives "[7]".
            StringBuilder sb = new StringBuilder();
            int count = ids.Count;
            sb.Append("[");
            for (int i = 0; i < count; i++)
            {
                if (i >= 1)
                {
                    sb.Append(",");
                }
                sb.Append(ids[i].ToString());
            }
            sb.Append("]");
            return sb.ToString();
        }


        /// <summary>
        /// 受け取ったアイテム数のダイアログを表示
        /// </summary>
        public void ShowResultDialog(List<MailBoxData> dataList, List<MailBoxReceiveData> mailBoxReceiveDatas)
        {
            // The refreshed list is stored and the receive tab rebuilt first, so mail just
            // received is gone before the dialog opens.
            currentDataList = dataList;
            ResetList();
            SetListItem();

            successDatas = new List<MailBoxReceiveData>();
            failedDatas = new List<MailBoxReceiveData>();
            var itemNames = new StringBuilder();
            var mailBoxReceiveCount = mailBoxReceiveDatas.Count;
            // 成功と失敗をそれぞれリストを分けて持っておく
            for (int i = 0; i < mailBoxReceiveCount; i++)
            {
                MailBoxReceiveData data = mailBoxReceiveDatas[i];
                // Only status 1 counts as success, and every other value is a failure.
                if (data.data.status != 1)
                {
                    failedDatas.Add(data); // 失敗リスト
                }
                else
                {
                    successDatas.Add(data); // 成功リスト
                }
            }

            dialogView.SetActive(true);

            // Successes are shown first. Failures stay in failedDatas until DialogClose(1) shows
            // them.
            if (successDatas.Count >= 1)
            {
                SoundConfigure.Play(SeId.ID_00001_CONFIRM);
                var sccessItemDatas = new List<MailBoxData>();
                var dataListCount = dataList.Count;
                // Each success is matched to dataList by serial_id; a result with no matching mail
                // adds no line.
                for (int i = 0; i < successDatas.Count; i++)
                {
                    for (int j = 0; j < dataListCount; j++)
                    {
                        MailBoxData mail = dataList[j];
                        if (mail.data.serial_id == successDatas[i].data.serial_id)
                        {
                            sccessItemDatas.Add(mail);
                            break;
                        }
                    }
                }
                dialogText.text = "以下のアイテムを受け取りました。";
                dialogMessageText.text = "";
                var sccessItemDatasCount = sccessItemDatas.Count;
                for (int i = 0; i < sccessItemDatasCount; i++)
                {
                    MailBoxData data = sccessItemDatas[i];
                    var dataname = mailboxController.GetDataName(data.data.object_id, data.data.object_type);
                    itemNames.Append(dataname);
                    itemNames.Append(" ×");
                    // The quantity is grouped by thousands, so 1200 is written as 1,200 under a
                    // culture that uses commas.
                    itemNames.Append(string.Format("{0:#,0}", data.data.quantity));
                    itemNames.Append("\n");
                }
                dialogMessageText.text += itemNames.ToString();
                SoundConfigure.Play(SeId.ID_00001_CONFIRM);
                return;
            }

            // When nothing succeeded, the failure dialog is shown directly.
            if (failedDatas.Count >= 1) {
                ShowFailDialog();
                SoundConfigure.Play(SeId.ID_00001_CONFIRM);
                return;
            }

            // With no results at all, the dialog is closed again.
            dialogView.SetActive(false);
        }

        /// <summary>
        /// 失敗したアイテムのダイアログを表示
        /// </summary>
        private void ShowFailDialog()
        {
            // The dialog is opened before the check and hidden again below if there are no
            // failures.
            dialogView.SetActive(true);
            var itmeNames = new StringBuilder();
            var failedDatasCount = failedDatas.Count;

            // 失敗リストの方を表示
            if (failedDatas.Count >= 1)
            {
                // リストに表示するやつの格納させてから設定する
                var sccessItemDatas = new List<MailBoxData>();
                for (int i = 0; i < failedDatasCount; i++)
                {
                    // Failures are matched against currentDataList, which ShowResultDialog has
                    // already replaced with the refreshed list.
                    var currentDataListCount = currentDataList.Count;
                    for (int j = 0; j < currentDataListCount; j++)
                    {
                        MailBoxData data = currentDataList[j];
                        if (data.data.serial_id == failedDatas[i].data.serial_id)
                        {
                            sccessItemDatas.Add(data);
                            break;
                        }
                    }
                }

                dialogText.text = "上限を超えているため受け取れませんでした。";
                dialogMessageText.text = "";
                var sccessItemDatasCount = sccessItemDatas.Count;
                for (int i = 0; i < sccessItemDatasCount; i++)
                {
                    MailBoxData data = sccessItemDatas[i];
                    var dataname = mailboxController.GetDataName(data.data.object_id, data.data.object_type);
                    itmeNames.Append(dataname);
                    // The quantity is appended as a raw number right after the name, with no ×
                    // marker or digit grouping.
                    itmeNames.Append(data.data.quantity);
                    itmeNames.Append("\n");
                }
                dialogMessageText.text += itmeNames.ToString();
            }
            else
            {
                dialogView.SetActive(false);
            }
            // failedDatas is emptied, so a later call finds nothing and just hides the dialog.
            failedDatas.Clear();
        }

        /// <summary>
        /// ScrollBarの位置をリセットするメソッド(左から右)
        /// </summary>
        private void ResetScrollBar()
        {
            // This runs on every tab switch, so each tab opens at the same scroll position.
            receiveScrollBar.value = 1;
        }
    }
}
