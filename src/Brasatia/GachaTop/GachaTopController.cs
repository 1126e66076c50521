/*
 * Builds the gacha top screen, with one tab per gacha category and a paged list of gacha columns
 * under each tab. PreInitialize starts the gacha list request and registers the tutorial callback.
 * Initialize downloads voice and banner bundles and then waits for the model. It then turns each
 * playable model entry into a column under its category container and sets up tabs, badges, page
 * arrows and an optional jump to a tab. After setup, the tab, arrow, help, satori-help and rate
 * buttons drive the screen through the shared model, the tab controller and the per-category
 * containers. Release destroys the detail and help windows.
 */
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Sound;
using Mimerio.Misc;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.Home.First;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;

namespace Brasatia.GachaTop
{
    /// <summary>
    /// ガチャトップコントローラー
    /// </summary>
    public class GachaTopController : ControllerBase
    {
        /// <summary>
        /// Filled by SendGachaList in PreInitialize; Initialize waits on its isInit flag before
        /// reading gachaTable, the currency values or the owned item counts.
        /// </summary>
        private GachaListModel _model;
        //--- チュートリアル ---
        [SerializeField]
        private TutorialGacha _tutorial;
        [SerializeField]
        private GameObject _gachaColumn;
        [SerializeField]
        private Button _helpButton;
        [SerializeField]
        private Button _backButton;
        [SerializeField]
        private GachaDetail _detail;
        [SerializeField]
        private GachaHelp _help;
        [SerializeField]
        private Button _providingProportion;
        [SerializeField]
        private Button _leftPageArrow;
        [SerializeField]
        private Button _rightPageArrow;
        //--- ページ情報テーブル ---
        public ContentsPageTable _contentsPageTable;
        //--- コンテンツ親オブジェクト ---
        public GachaTable _rootGachaContents;
        /// <summary>
        /// Assigned only partway through Initialize, so the tutorial callback, SelectTab,
        /// OnClickTab and the arrow and rate handlers all depend on that assignment having run
        /// first.
        /// </summary>
        private GUITabController _tabController;
        private Dictionary<GachaCategory, List<GameObject>> _gachaTable = new Dictionary<GachaCategory, List<GameObject>>() {
            { GachaCategory.TARGET, new List<GameObject>()},
            { GachaCategory.LIMITED_CHARA, new List<GameObject>()},
            { GachaCategory.RARE_CONFIRM_CHARA, new List<GameObject>()},
            { GachaCategory.RARE_CONFIRM_EQUIP, new List<GameObject>()},
            { GachaCategory.NOMAL, new List<GameObject>()},
            { GachaCategory.TICKET, new List<GameObject>()},
            { GachaCategory.BEGINNER, new List<GameObject>()},
            { GachaCategory.HOJU, new List<GameObject>()},
        };
        private bool _isInit;

        /// <summary>
        /// The satori detail prefab bundle listed here is what OnClickSatoriHelp later loads the
        /// SatoriDialog prefab from.
        /// </summary>
        protected override string[] GetRequiredAssetBundles()
        {
            return new string[]{
                AssetbundleID.GACHA_SATORIDETAIL_PREFAB,
                AssetbundleID.BGM_COMMON
            };
        }

        /// <summary>
        /// Registers the tutorial callback and starts the list request before the base
        /// pre-initialization, so the request is already running when Initialize starts waiting on
        /// the model.
        /// </summary>
        protected override IEnumerator PreInitialize()
        {
            GachaLib.Initialize();

            // チュートリアル表示切替
            OnInitialized.Subscribe(_ =>
            {
                // The header stays hidden while the gacha tutorial is unfinished; otherwise it is
                // shown.
                HeaderManager.controller.headerVisible = TutorialGacha.isFinish;
                if (!TutorialGacha.isFinish)
                {
                    // During the tutorial, the bodies at tab positions 0 and 4 are hidden and
                    // position 7 is shown and made non-interactable. SelectTab uses the same
                    // convention to mark the chosen tab.
                    _tabController.tabContentsPairs[0].contentBody.gameObject.SetActive(false);
                    _tabController.tabContentsPairs[0].SetTabInteractable(true);
                    _tabController.tabContentsPairs[4].contentBody.gameObject.SetActive(false);
                    _tabController.tabContentsPairs[4].SetTabInteractable(true);
                    _tabController.tabContentsPairs[7].contentBody.gameObject.SetActive(true);
                    _tabController.tabContentsPairs[7].SetTabInteractable(false);
                    // The callback reads _tabController, which Initialize assigns, so it relies on
                    // running after that assignment.
                    var column = _tabController.currentBody.GetComponentInChildren<GachaColumn>();
                    Debug.LogError("column_Category:" + column.data.category);
                }
                _tutorial.visible = !TutorialGacha.isFinish;
            });

            // データ取得
            _model = new GachaListModel();
            // The request is only started here; completion is detected later through _model.isInit
            // in Initialize.
            _model.SendGachaList();

            yield return StartCoroutine(base.PreInitialize());
        }

        /// <summary>
        /// 初期化
        /// </summary>
        protected override IEnumerator Initialize()
        {
            // Voice bundles are fetched before waiting on the model because the thirteen ids come
            // from GachaLib and do not depend on the list response.
            yield return DownloadThirteenHotokeVoice();

            // モデルの初期化待ち
            yield return new WaitWhile(() => !_model.isInit);

            //ガチャBGMに変更
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION), 0.0f, 1f);

            // ガチャ詳細ウィンドウ初期化
            yield return _detail.Initialize();
            //詳細ページは不可視
            _detail.visible = false;

            // ガチャで使うバナーやプレゼントたちのパーツ類をダウンロード
            yield return DownloadGachaParts();

            // ヘルプ画像の読み込み
            var helpImg = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.GACHA_HELP, "gacha_help00");
            // The help sprite is loaded from the GACHA_HELP bundle, which DownloadGachaParts adds
            // to its download list just before this point.
            _help.SetHelpImage(helpImg);

            _helpButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            _helpButton.onClick.AddListener(OnClickHelp);

            HeaderManager.controller.headerVisible = true;
            HeaderManager.controller.SetVisibleType(HeaderViewType.MENUE_ONLY);

            _backButton.SetPlaySE(SeId.ID_00002_CANCEL);
            _backButton.onClick.AddListener(() => {
                SceneSystemManager.ChangeScene(SceneID.HOME);
            });

            {
                //モデルからガチャの残数を取得してリストに追加する
                foreach (var kvPair in _model.gachaTable)
                {
                    // ガチャ情報をカテゴリ別に実行する
                    foreach (var data in kvPair.Value)
                    {
                        // 決済方法が存在しない場合はガチャ項目自体を作らない
                        if (data.payments == null || data.payments.Count == 0)
                        {
                            // Entries with no payment options produce no column, and unlike the
                            // two cases below they keep their isAvailable value.
                            continue;
                        }

                        // ビギナーガチャは１度引いたら已は引けない
                        if (data.category == GachaCategory.BEGINNER && data.resp != null)
                        {
                            // A beginner gacha that already has a user response is marked
                            // unavailable and gets no column. OnClickTab then excludes it when it
                            // counts the available entries that justify page arrows.
                            data.isAvailable = false;
                            continue;
                        }

                        // ガチャ回数が上限を超えた場合はガチャ項目自体を作らない
                        if (data.master.total_count > 0 && data.totalCount >= data.master.total_count)
                        {
                            // A master total_count of 0 means there is no cap. For example, with
                            // total_count 10, an entry with totalCount 10 is skipped, while one
                            // with totalCount 9 still gets a column.
                            data.isAvailable = false;
                            continue;
                        }

                        // Each column is created under the container for its model category, so
                        // child order in that container is the page order that
                        // OnClickProvidingProportion relies on.
                        var column = Instantiate(_gachaColumn, _rootGachaContents.GetTable()[kvPair.Key]);
                        var gacha = column.GetComponent<GachaColumn>();
                        // データ格納
                        yield return gacha.Initialize(data);
                        // 無料ポイントを格納
                        gacha.data = data;
                        gacha.freePoint = _model.freeCurrency;
                        gacha.payPoint = _model.chargeCurrency;
                        gacha.payOnlyPoint = _model.chargeCurrency;
                        gacha.friendPoint = _model.friendPoint;
                        // The ticket count shown comes from the owned amount of the first
                        // payment's object id.
                        gacha.SetTicketPoint(gacha.data.payments[0].object_id, _model.GetHasBill(gacha.data.payments[0].object_id));

                        // 限定ガチャ
                        gacha.limitBtnData = data.payments.Find(a => GachaLib.PaymentRefine(GachaPlayType.LIMITED_SINGLE, a, data));
                        // 単発ガチャ
                        gacha.oneBtnData = data.payments.Find(a => GachaLib.PaymentRefine(GachaPlayType.NOMAL_SINGLE, a, data));
                        // 10連ガチャ
                        gacha.tenBtnData = data.payments.Find(a => GachaLib.PaymentRefine(GachaPlayType.NOMAL_TEN, a, data));

                        // サトリガチャ
                        gacha.gachaId = data.gachaId;
                        // The step value is also read by OnClickSatoriHelp, which receives this
                        // column's data and passes stepup to the dialog.
                        gacha.step = data.stepup;
                        // ステップアップガチャの有効期間内は、ガチャタイプを上書きする
                        if (0 < data.stepup && !string.IsNullOrEmpty(data.resp.step_expire_at))
                        {
                            // The remaining time stays zero once the expiry has passed. For
                            // example, an expiry at 12:00 and a current time of 11:00 give one
                            // hour, so a FEVER gacha switches to SATORI mode and a STEP_UP gacha
                            // switches to STEP_UP mode; at 12:30 the mode is left unchanged.
                            var now = TimeSystemManager.Instance.Now;
                            var expire = TimeSpan.Zero;
                            if (now < DateTime.Parse(data.resp.step_expire_at))
                            {
                                expire = DateTime.Parse(data.resp.step_expire_at) - now;
                            }
                            if (expire != TimeSpan.Zero)
                            {
                                if (data.type == GachaType.FEVER) { gacha.mode = GachaMode.SATORI; }
                                if (data.type == GachaType.STEP_UP) { gacha.mode = GachaMode.STEP_UP; }
                            }
                        }

                        // ガチャ画像設定
                        gacha.SetBanner();
                        // Every column's satori help event is routed to the same controller
                        // handler, which receives the clicked column's data.
                        gacha.OnClickSatoriHelp += OnClickSatoriHelp;

                        //ポイントを指定して引く部品（ガチャ毎）
                        var payment = data.payments[0];
                        // The point parts are set up from the first payment only, matching the
                        // ticket count set above.
                        gacha.UpdateGachaPointParts((ObjectType)payment.object_type, payment.object_id);

                        // 制限時間の設定
                        var limitText = string.Empty;
                        //　残り時間
                        if (data.category == GachaCategory.BEGINNER)
                        {
                            // The beginner window runs from the account creation time for
                            // BEGINNER_LIMIT hours, which is 168.
                            var beginnerStart = DateTime.Parse(GameData.Instance.responseHomeFirst.user.created_at);
                            var beginnerEnd = beginnerStart.AddHours(GachaLimit.BEGINNER_LIMIT);
                            var remain_range = beginnerEnd - TimeSystemManager.Instance.Now;
                            if ((int)remain_range.TotalSeconds > 0)
                            {
                                // More than one whole hour left is shown in hours, otherwise in
                                // minutes. For example, 30.5 hours left gives "あと 30時間", while 1.5
                                // hours gives a whole-hour value of 1, so it falls to minutes and
                                // shows "あと 90分". Once the time is over, limitText stays empty.
                                string format = ((int)remain_range.TotalHours) > 1 ? "あと {0}時間" : "あと {0}分";
                                limitText = string.Format(format, ((int)remain_range.TotalHours > 1 ? (int)remain_range.TotalHours : (int)remain_range.TotalMinutes));
                            }
                        }
                        gacha.SetLimitBalloon(data.category, limitText);
                    }
                }
            }

            // Tab positions map to categories as position + 1. For example, the tab at position 0
            // stands for the category whose numeric value is 1.
            _tabController = GetComponent<GUITabController>();
            {
                GachaCategory category;
                // 全列挙型分ループ
                foreach (var pair in _tabController.tabContentsPairs)
                {
                    // Each body is activated before its page table initializes and is then hidden
                    // again unless it is the active tab and has content.
                    pair.contentBody.gameObject.SetActive(true);
                    category = (GachaCategory)Enum.ToObject(typeof(GachaCategory), pair.index + 1);

                    // 初期化待ち
                    yield return _contentsPageTable.GetTable()[category].DoInitialize();
                    // ガチャリストが0の場合、非表示にし、ページングもしない
                    if (_model.gachaTable[category].Count == 0)
                    {
                        // A category is hidden when the model has no entries for it, or, below,
                        // when every entry was filtered out so no column was created.
                        pair.tab.gameObject.SetActive(false);
                        pair.contentBody.gameObject.SetActive(false);
                    }

                    if (_tabController.GetActiveTab() != pair.index)
                    {
                        pair.contentBody.gameObject.SetActive(false);
                    }

                    // ガチャカテゴリーが存在しない場合、ボタン非表示。
                    if (_rootGachaContents.GetTable()[category].childCount == 0)
                    {
                        pair.tab.gameObject.SetActive(false);
                        pair.contentBody.gameObject.SetActive(false);
                    }

                    //　フリーガチャがあったらバッチを表示
                    var isBadge = CheckFreeGacha(category);
                    // The badge is set on both the normal and the selected tab visuals so it stays
                    // visible whichever one is showing.
                    pair.tab.transform.GetComponent<HomeMenuButton>().visibleBadge = isBadge;
                    pair.optionals.selectedTab.transform.GetComponent<HomeMenuButton>().visibleBadge = isBadge;
                }

                _leftPageArrow.onClick.AddListener(OnClickLeftArrow);
                _rightPageArrow.onClick.AddListener(OnClickRightArrow);

                category = (GachaCategory)(_tabController.GetActiveTab() + 1);
                // Arrows start hidden when the active category has fewer than two entries.
                // OnClickTab repeats this check on every tab change.
                if (_model.gachaTable[category].Count < 2)
                {
                    _leftPageArrow.gameObject.SetActive(false);
                    _rightPageArrow.gameObject.SetActive(false);
                }

                // The handler is attached only after all tabs are configured, so tab clicks during
                // setup do not run OnClickTab.
                _tabController.onClickTab += OnClickTab;

                // Waits one frame before moving the detail and help windows to the front. Another
                // frame passes before the loop below picks the first tab.
                yield return null;

                // 詳細とヘルプを最前面に持ってくる
                HeaderManager.SetFrontUI(_detail.transform);
                HeaderManager.SetFrontUI(_help.transform);

                yield return null;
                // Walks the tabs in order and hides each empty one until the first category with
                // entries, which is marked as selected. Later tabs are left untouched.
                foreach (var pair in _tabController.tabContentsPairs)
                {
                    category = (GachaCategory)Enum.ToObject(typeof(GachaCategory), pair.index + 1);
                    if (0 < _model.gachaTable[category].Count)
                    {
                        pair.SetTabInteractable(false);
                        break;
                    }
                    pair.SetTabVisible(false);
                }
            }

            // 提供割合ボタン
            _providingProportion.SetPlaySE(SeId.ID_00001_CONFIRM);
            _providingProportion.onClick.AddListener(OnClickProvidingProportion);

            // タブ指定ジャンプ
            if (GameData.Instance.jump_gacha_tab > 0)
            {
                var tab = GameData.Instance.jump_gacha_tab;
                SelectTab(GameData.Instance.jump_gacha_tab);
                GameData.Instance.jump_gacha_tab = 0;
            }
        }

        /// <summary>
        /// タブ選択
        /// </summary>
        /// <param name="index"></param>
        private void SelectTab(int index)
        {
            // The index here is a category value, not a tab position; pairs are matched through
            // position + 1.
            var category = (GachaCategory)index;

            foreach (var pair in _tabController.tabContentsPairs)
            {
                var pairCategory = (GachaCategory)Enum.ToObject(typeof(GachaCategory), pair.index + 1);
                if (pairCategory == category)
                {
                    // ボタン非表示時のインデックス判定　指定タブが非表示の場合は飛ばす　あくまで再起的な呼び出し
                    if (!pair.tab.IsActive() && !pair.optionals.selectedTab.gameObject.activeInHierarchy)
                    {
                        if (index != 8)
                        {
                            SelectTab(8);
                        }
                        return;
                    }
                    // The selected pair is made non-interactable and its body is shown; every
                    // other pair is made interactable and its body is hidden.
                    pair.SetTabInteractable(false);
                    pair.contentBody.gameObject.SetActive(true);
                    continue;
                }
                pair.SetTabInteractable(true);
                pair.contentBody.gameObject.SetActive(false);
            }
            // Converts the category back to a tab position so the arrow logic runs as if the tab
            // had been clicked.
            OnClickTab((int)category - 1);
        }

        /// <summary>
        /// ヘルプボタン押下
        /// </summary>
        private void OnClickHelp()
        {
            _help.visible = true;
        }

        /// <summary>
        /// サトリヘルプ押下
        /// </summary>
        private void OnClickSatoriHelp(GachaColumnData column)
        {
            Debug.Log("Satori mode gacha id => " + column.gachaId);

            // 粘着処理
            var pickupIds = GachaLib.GetPickupIds(column.master.pick_up_hotoke_id);

            var prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.GACHA_SATORIDETAIL_PREFAB, "SatoriDialog");
            var satoriObj = Instantiate(prefab);
            HeaderManager.SetFrontUI(satoriObj);
            // サトリガチャID格納
            var dialog = satoriObj.GetComponent<SatoriDialog>();
            dialog.gachaId = column.gachaId;
            dialog.gachaStep = column.stepup;
            dialog. maxStep = column.master.step_playtimes;
            dialog.hotokeId = pickupIds[0];

            StartCoroutine(dialog.DoInitialize());
        }

        /// <summary>
        /// CustomTabクリック
        /// </summary>
        /// <param name="index"></param>
        private void OnClickTab(int index)
        {
            // Hides tabs for empty or column-less categories again on each click, which repeats
            // the rules applied in Initialize.
            foreach (var pair in _tabController.tabContentsPairs)
            {
                var category = (GachaCategory)Enum.ToObject(typeof(GachaCategory), pair.index + 1);
                // ガチャリストが0の場合、非表示にし、ページングもしない
                if (_model.gachaTable[category].Count == 0)
                {
                    pair.tab.gameObject.SetActive(false);
                }

                // ガチャカテゴリーが存在しない場合、ボタン非表示。
                if (_rootGachaContents.GetTable()[category].childCount == 0)
                {
                    pair.tab.gameObject.SetActive(false);
                }
            }

            var key = (GachaCategory)(index + 1);
            if (!_model.gachaTable.ContainsKey(key))
            {
                _leftPageArrow.gameObject.SetActive(false);
                _rightPageArrow.gameObject.SetActive(false);
                return;
            }

            // With fewer than two entries no paging is possible. With two or more entries, the
            // arrows are shown only when at least two are still available; otherwise they keep
            // whatever state they had.
            if (_model.gachaTable[key].Count < 2)
            {
                _leftPageArrow.gameObject.SetActive(false);
                _rightPageArrow.gameObject.SetActive(false);
                return;
            }
            if (_model.gachaTable[key].Where(a => a.isAvailable == true).Count() >= 2)
            {
                _leftPageArrow.gameObject.SetActive(true);
                _rightPageArrow.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// 左矢印ボタン
        /// </summary>
        private void OnClickLeftArrow()
        {
            // Pages through the active tab's scroller by one step; the new index is passed as is
            // to SnapToIndex.
            var pages = _tabController.currentBody.GetComponentInChildren<PagerScrollUI>();
            pages.SnapToIndex(pages.currentIndex - 1);
        }

        /// <summary>
        /// 右矢印ボタン
        /// </summary>
        private void OnClickRightArrow()
        {
            var pages = _tabController.currentBody.GetComponentInChildren<PagerScrollUI>();
            pages.SnapToIndex(pages.currentIndex + 1);
        }

        /// <summary>
        /// 提供割合ボタン
        /// </summary>
        private void OnClickProvidingProportion()
        {
            var key = (GachaCategory)(_tabController.GetActiveTab() + 1);
            // 現在のガチャスクロールUI取得
            var scroll = _tabController.currentBody.GetComponentInChildren<PagerScrollUI>();
            // ガチャ情報から detail表示
            var data = _rootGachaContents.GetTable()[key].GetChild(scroll.currentIndex).GetComponent<GachaColumn>().data;
            _detail.VisibleDetail(data.gachaId);
        }

        /// <summary>
        /// ガチャで使うボタン類をダウンロードする
        /// </summary>
        private IEnumerator DownloadGachaParts()
        {
            var _assetNames = new List<string>();

            foreach (var key in _model.gachaTable.Keys)
            {
                foreach (var column in _model.gachaTable[key])
                {
                    // バナー設定
                    var assetName = AssetbundleID.GACHA_BGBANNER(string.Format("{0:D8}", column.gachaId));
                    _assetNames.Add(assetName);

                    // サトリモードならダウンロード
                    if (column.type == GachaType.FEVER)
                    {
                        // Only FEVER gachas need the satori detail bundle, matching the SATORI
                        // mode they can take in Initialize.
                        assetName = AssetbundleID.GACHA_SATORIDETAIL(column.gachaId);
                        _assetNames.Add(assetName);
                    }

                    // 粘着処理
                    var pickupIds = GachaLib.GetPickupIds(column.master.pick_up_hotoke_id);
                    // Only the first pickup id is downloaded, matching the id that
                    // OnClickSatoriHelp passes to the dialog. Duplicates are skipped here, but
                    // banner names are added without a check.
                    if (pickupIds != null && 0 < pickupIds.Count)
                    {
                        assetName = AssetbundleID.CHARACTER_COMMON(pickupIds[0]);
                        if (!_assetNames.Contains(assetName))
                        {
                            _assetNames.Add(assetName);
                        }
                    }
                }
            }
            _assetNames.Add(AssetbundleID.GACHA_HELP); //ガチャヘルプのアセットもダウンロード

            yield return AssetBundleManager.DownloadAssetBundles(_assetNames.ToArray(), false);
        }

        /// <summary>
        /// ガチャ結果で的当てされる１３名分の仏様の音声をダウンロード
        /// </summary>
        private IEnumerator DownloadThirteenHotokeVoice()
        {
            // GachaLib supplies the thirteen ids; one character sound bundle name is built for
            // each.
            int[] hotokeIds = GachaLib.GetRandomThirteenHotoke(13);

            List<string> voiceNames = new List<string>();
            foreach (var id in hotokeIds)
            {
                voiceNames.Add(AssetbundleID.CHARACTER_SOUNDS(id));
            }

            yield return AssetBundleManager.DownloadAssetBundles(voiceNames.ToArray(), false);
        }

        /// <summary>
        /// Returns true when the list is null or empty, or has no record for this gacha. Otherwise
        /// it returns true only if a record for this gacha has a daily_count of 0. For example, a
        /// single record with daily_count 1 gives false.
        /// </summary>
        private bool StillGachaPlay(int gachaId, List<ResponseHomeFirstGacha> list)
        {
            // 空データ対策
            if (list == null || list.Count == 0)
            {
                return true;
            }

            // 以外と有りそうな無料ガチャ初回データ無し対策
            if (list.Count(a => a.gacha_id == gachaId) == 0)
            {
                return true;
            }
            // ガチャ一日１回以上引いている場合は除外
            var matchGacha = list.Find(a =>
            {
                if (a.gacha_id == gachaId && a.daily_count == 0)
                {
                    return true;
                }
                return false;
            });
            return matchGacha == null ? false : true;
        }

        private bool CheckFreeGacha(GachaCategory category)
        {
            // Keeps only master gachas whose period contains the current time, with strict bounds.
            // An empty start or end leaves that side open.
            var gachaList = MasterDataManager.Data.Gacha.FindAll(a =>
            {
                var start = string.IsNullOrEmpty(a.start_at) ? DateTime.MinValue : DateTime.Parse(a.start_at);
                var end = string.IsNullOrEmpty(a.end_at) ? DateTime.MaxValue : DateTime.Parse(a.end_at);

                if (start < TimeSystemManager.Instance.Now && TimeSystemManager.Instance.Now < end)
                {
                    return true;
                }
                return false;
            });

            var isCheck = false;
            foreach (var gacha in gachaList)
            {
                if (gacha.category != (int)category)
                {
                    continue;
                }

                var master = MasterDataManager.Data.GachaPayment.Find(a =>
                {
                    // A gacha counts as free only if it has a payment with discount_type 2 and a
                    // first_price of 0; the first such payment found is used.
                    if (a.gacha_id == gacha.gacha_id && a.discount_type == 2 && a.first_price == 0)
                    {
                        return true;
                    }
                    return false;
                });

                if (master == null)
                {
                    continue;
                }

                isCheck = StillGachaPlay(master.gacha_id, GameData.Instance.responseHomeFirst.gacha);
                // The loop stops at the first category gacha that is still playable, so the result
                // is true as soon as any one qualifies.
                if (isCheck) { break; }
            }
            return isCheck;
        }

        protected override void Release()
        {
            // The detail and help windows are destroyed explicitly when the screen is released.
            Destroy(_detail.gameObject);
            Destroy(_help.gameObject);
        }
    }

    /// <summary>
    /// Gachaプレイ数定義
    /// </summary>
    public static class Playnum
    {
        /// <summary>
        /// なし
        /// </summary>
        public static readonly int NONE = 0;
        /// <summary>
        /// 単発
        /// </summary>
        public static readonly int SINGLE = 1;
        /// <summary>
        /// 10連
        /// </summary>
        public static readonly int TEN = 10;
    }

    public static class GachaLimit
    {
        /// <summary>
        /// 24 × 7 = 168 hours, which Initialize adds to the account creation time to get the end of
        /// the beginner gacha window.
        /// </summary>
        public static readonly int BEGINNER_LIMIT = 24 * 7;//一週間
    }
}
