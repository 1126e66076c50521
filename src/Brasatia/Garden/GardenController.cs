/*
 * Runs the garden scene. Initialize loads the scene's asset bundles, initializes the sub-views,
 * builds the floor and wall cell grids and wires the buttons through KeyBind, then requests either
 * the player's own garden or a visited one. Most handlers set currentViewModeType and call
 * showMenuUI, which hides every panel and re-enables the ones for that mode. Placement state lives
 * in model: movableCellList (floor) and settableWallCellList (wall) hold 0 for a free cell and 1
 * for a blocked or occupied one; LoadFurnitureLayout and the placement methods write them, and
 * IsCellMovable, IsWallSettable and CanPlaceFurniture read them. Wandering, duty and bath pawns
 * are spawned from game data and replaced by per-frame checks as their actions end, while each
 * draggable object gets its own tap, long-press and snap-to-cell streams from
 * SubscribeAsDraggableGardenObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Object;
using CalbeTia.Sound;
using Brasatia.Common;
using Brasatia.Common.Master;
using static Brasatia.Furniture;
using Brasatia.Garden.Furniture;
using Brasatia.ItemInventory;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Garden;
using Brasatia.Protocol.Garden.Layoutstart;
using Brasatia.Protocol.Garden.Visit;
using Brasatia.Tutorial;
using static Brasatia.UGUI;
using Spine.Unity;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brasatia.Garden
{
    /// <summary>
    /// Scene controller that overrides the base controller's asset-bundle list, initialization
    /// coroutine and release hook; the rest of the class is scene state plus the handlers that move
    /// between view modes.
    /// </summary>
    public class GardenController : ControllerBase
    {
        /// <summary>
        /// Each value selects one branch of showMenuUI. Handlers store the value in
        /// currentViewModeType and then call showMenuUI, and the drag streams read the same field
        /// to decide whether a press moves an object, starts a pinch or is ignored.
        /// </summary>
        public enum ViewModeType
        {
            GARDEN_TOP, // 庭トップ
            AVATAR_PINCH, // アバターピンチ
            DUTY_SELECT, // 仏務開始準備
            FURNITURE_EDIT, // レイアウト編集開始
            FURNITURE_EDIT_BUY, // レイアウト編集の購入結果画面
            FURNITURE_SETTING, // 家具設置
            BG_SETTING, // 背景設置
            FURNITURE_LIST, // 所持リスト
            FURNITURE_BUY, // 家具購入
            PARTY_EDIT, // 本尊編成
            FRIEND_SELECT, // フレンド選択
            FRIEND_VISIT, // フレンド訪問
            SCREEN_SHOT, // スクリーンショット
            LINDEN_EDIT, // リンデンの木編集開始
            LINDEN_SETTING, // リンデンの木設置
        }

        /// <summary>
        /// Which cell overlay ShowGrid reveals. HideGrid resets viewGridType to NONE, and NONE
        /// reveals nothing.
        /// </summary>
        public enum GridType
        {
            NONE,
            INDOOR,
            OUTDOOR,
            Wall,
            Pawn,
        }

        /// <summary>
        /// Common form of one placed item, built both from the player's own layout response and
        /// from a visited user's layout response, so that LoadFurnitureLayout can place either with
        /// the same code.
        /// </summary>
        public class LayoutData
        {
            public int furniture_id;

            public FacingDirection facingDirection;

            /// <summary>
            /// position1 is used as the grid x and position2 as the grid y wherever these are
            /// passed to SetPosition.
            /// </summary>
            public int position1, position2;
        }

        /// <summary>
        /// リンデンの木の家具ID
        /// </summary>
        public const int LINDEN_ID = 66;

        /// <summary>
        /// The central mode field. showMenuUI rebuilds the visible UI from it, LoadFurnitureLayout
        /// and PlaceInitialPawns branch on FRIEND_VISIT and GARDEN_TOP, and the drag streams check
        /// it on every press and release.
        /// </summary>
        public GardenController.ViewModeType currentViewModeType;

        /// <summary>
        /// Initialize gives this manager a back-reference to the controller before any request is
        /// sent.
        /// </summary>
        public GardenAPIManager gardenAPIManager = new GardenAPIManager();
        public GameObject pawn;
        public Sprite[] hotokeIconList;

        public GameObject wallSpriteObj;
        public GameObject floorSpriteObj;
        public GameObject bgSpriteObj;
        /// <summary>
        /// Gates the empty-screen tap subscription in KeyBind. It is set false while an object is
        /// being dragged or a new piece is being placed, so a tap on the background does not move
        /// model.setPosX/setPosY in the middle of an edit.
        /// </summary>
        private bool allowScreenInput = true;
        /// <summary>
        /// Vertical offset added to the iso y of floor cell markers (current-position cell and
        /// movable cells), shifting them slightly below the computed cell position.
        /// </summary>
        private float currentPosCellMarginY = -0.03f;

        [NonSerialized]
        public List<Transform> pawns = new List<Transform>();

        public GardenModel model = new GardenModel();
        public GardenCameraModel cameraModel = new GardenCameraModel();

        public bool viewPopup = false;

        private const float PITCH_TIME = 1.0f;

        public FurnitureListItemView furnitureListItemViewPrefab;
        public GameObject furnitureShopBulkPrefab;

        [NonSerialized]
        public int showMovableCellType = 0;

        /// <summary>
        /// True once a pawn has been held for 0.5 s and is being carried. The release branch of the
        /// drag stream drops the pawn on a cell and sets this back to false.
        /// </summary>
        private bool isPawnPinch = false;

        /// <summary>
        /// True while a piece just taken from the inventory or the shop is being placed. With it
        /// set, the placement methods accept an occupied starting cell, other furniture colliders
        /// are turned off, the remove button is disabled, and cancel destroys the piece instead of
        /// moving it back.
        /// </summary>
        private bool isNewFurniture = false;

        /// <summary>
        /// True when the new placement came from the shop trial path (ClickShopTrialButton). Cancel
        /// then returns to FURNITURE_BUY instead of FURNITURE_LIST.
        /// </summary>
        private bool isTrialSetting = false;

        /// <summary>
        /// Set when the layout has been edited. BackGardenTop then sends a layout update request
        /// instead of switching straight back to GARDEN_TOP.
        /// </summary>
        public bool isChangeLayout = false;

        /// <summary>
        /// Sprite saved by ClickShopTrialButton and reused when the trial-buy dialog is opened from
        /// the placement view.
        /// </summary>
        private Sprite trialFurnitureSprite = null;

        /// <summary>
        /// Multiplied onto Vector3.one as the local scale of each pawn built in CreatePawn,
        /// SetPawnInBath and SetPawnMove.
        /// </summary>
        public ReactiveProperty<float> pawnScale = new ReactiveProperty<float>(1f);

        public GameObject dropBgObj;
        public GameObject frontEffectAnchor;
        public GameObject pawnMessageObj;
        public GameObject lindenCounterObj;
        public Button menuOpenButton;

        public Button menuCloseButton;

        public GameObject menuObject;

        public System.IObservable<Unit> OnPushMenuOpenButton;
        public System.IObservable<Unit> OnPushMenuCloseButton;

        public GardenTopUIView topUiView;
        public Image topMenuHideUIInputArea;
        public RectTransform GardenInfoObj;

        public Button FriendPointButton;
        public GameObject FriendPointOfferingImgae;
        public GameObject friendPointUIObj;

        public GardenObjectController lindenObj;
        public LindenPlacementView lindenPlacementView;
        public MakeoverTopView makeoverTopView;
        public GameObject favoriteLayoutView;
        public FurniturePlacementView furniturePlacementView;
        public FurnitureInventoryView furnitureInventoryView;
        public FurnitureShopView furnitureShopView;
        public Text furnitureCoinText;
        public FurnitureDialogController furnitureDialogController;
        public BulkPurchaseDetailController bulkDetailUIObject;
        public HonzonSettingView honzonSettingView;
        public GardenVisitController gardenVisitUIObj;
        public GardenObjectController currentFloorPosCellObject;
        public GardenObjectController currentWallPosCellObject;
        private float currentWallPosCellMarginY;
        public GameObject movableCellViewObject;
        public GameObject settableWallCellViewObject;
        public GardenObjectController pawnPinchCellPref;
        /// <summary>
        /// Single instance made in Initialize from pawnPinchCellPref. During a pawn pinch it is
        /// shown on the floor cell the pawn would land on, and it is hidden when that cell is not
        /// movable.
        /// </summary>
        public GardenObjectController pawnPinchCell;

        public GameObject TopMenuUI;
        public GameObject MainMenu;
        public DutyView dutyView;
        public GameObject furnitureEdlitUIObject;
        public GameObject screenshotUIObject;
        public FurnitureStockLimitDialogView furnitureStockLimitDialogViewPrefab;
        public GardenExpController expController;
        public Camera camera;

        /// <summary>
        /// Chosen when a placement starts (wall, indoor or outdoor furniture, or outdoor for the
        /// linden) and passed to ShowGrid by showMenuUI in FURNITURE_SETTING and LINDEN_SETTING.
        /// </summary>
        private GridType viewGridType = GridType.NONE;

        /// <summary>
        /// Only created when the LINDEN tutorial is not cleared and no visit is pending;
        /// StartTutorial relies on it being set.
        /// </summary>
        private GardenTutorialController gardenTutorialController;

        public WaterfallShower[] waterfallList;

        /// <summary>
        /// Inclusive upper bounds of the floor grid: InitializeMovableCell loops x 0..30 and y
        /// 0..34, so model.movableCellList must be at least 31 by 35.
        /// </summary>
        private const int MAX_FLOOR_COUNT_X = 30;
        private const int MAX_FLOOR_COUNT_Y = 34;
        /// <summary>
        /// Wall grid x runs from -14 to 17 inclusive, which is 32 columns; arrays are indexed with
        /// x + 14, so x = -14 maps to index 0 and x = 17 to index 31, matching the 0..31 loop in
        /// InitializeWallCell. Wall y runs 0..3.
        /// </summary>
        private const int MAX_WALL_COUNT_X = 17;
        private const int MIN_WALL_COUNT_X = -14;
        private const int MAX_WALL_COUNT_Y = 3;
        /// <summary>
        /// Minimum number of wandering pawns PlaceInitialPawns tries to reach, using tainted hotoke
        /// when the untainted ones are not enough.
        /// </summary>
        private const int MUST_VIEW_PAWN_COUNT = 2;
        /// <summary>
        /// Number of bath slots. It matches the four move types IN_BATH_1 to IN_BATH_4 chosen in
        /// SetPawnInBath and the fixed count of 4 cleared in ResetRecoveringPawnList.
        /// </summary>
        private const int BATH_PAWN_MAX = 4;
        /// <summary>
        /// At most two duty pawns walk the garden at a time; UpdateCurrentDutyPawn only tops the
        /// list up to this count.
        /// </summary>
        private const int DUTY_PAWN_MAX = 2;

        /// <summary>
        /// Inclusive rectangle of movable outdoor cells: x 12..29, y 24..33. InitializeMovableCell
        /// uses all four values inclusively, while CalcRandomMovableCellCoord passes the MAX values
        /// as exclusive Random.Range bounds.
        /// </summary>
        public const int PAWN_OUTDOORS_COUNT_MIN_X = 12;
        public const int PAWN_OUTDOORS_COUNT_MIN_Y = 24;
        public const int PAWN_OUTDOORS_COUNT_MAX_X = 29;
        public const int PAWN_OUTDOORS_COUNT_MAX_Y = 33;

        /// <summary>
        /// Anchored positions for GardenInfoObj: the DOWN y is used at the garden top and the UP y
        /// in the edit, shop, list and linden modes.
        /// </summary>
        public const float GARDENINFO_X = -626f;
        public const float GARDENINFO_UP_Y = 236f;
        public const float GARDENINFO_DOWN_Y = 184f;

        protected override string[] GetRequiredAssetBundles()
        {
            // Bundles the scene always needs; the tutorial bundle is appended below.
            var requires = new[]{
                AssetbundleID.GARDEN,
                AssetbundleID.GARDEN_FURNITURES,
                AssetbundleID.COMMON,
                AssetbundleID.COMMON_PREFAB,
                AssetbundleID.COMMON_PAWN,
                AssetbundleID.HOTOKEICON,
                AssetbundleID.BGM_GARDEN,
            }.ToList();
            // Uses the same flag that Initialize tests before creating the tutorial controller, so
            // the tutorial bundle is present whenever that controller is loaded from it.
            if (GameData.CheckClearTutorialFlag(Consts.TutorialProgress.LINDEN) == false)
            {
                requires.Add(AssetbundleID.TUTORIAL);
            }

            return requires.ToArray();
        }

        /// <summary>
        /// The order matters. The tutorial or input blocking comes first, then pawn and voice
        /// bundles for every owned hotoke, then the sub-view initializers and the cell grids, and
        /// only then KeyBind, which wires the buttons of those views. The server request is sent
        /// last, so its response finds the grids already built.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            // The tutorial only runs in the player's own garden: a pending visitUser skips it even
            // when the flag is not cleared.
            if (GameData.CheckClearTutorialFlag(Consts.TutorialProgress.LINDEN) == false &&
                SingletonObject<VisitUserData>.Instance.visitUser == null)
            {
                gardenTutorialController = Object
                    .Instantiate<GameObject>(
                        AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.TUTORIAL, "GardenTutorialPref"))
                    .GetComponent<GardenTutorialController>();
                HeaderManager.SetFrontUI(gardenTutorialController.gameObject);
                // Zeroing both offsets stretches the tutorial rect to fill its parent.
                gardenTutorialController.GetComponent<RectTransform>().offsetMin = gardenTutorialController.GetComponent<RectTransform>().offsetMax = Vector2.zero;

                yield return gardenTutorialController.DoInitialize();
                // Kept hidden until initialization finishes; Take(1) makes StartTutorial run once,
                // on the first OnInitialized signal.
                gardenTutorialController.gameObject.SetActive(false);
                OnInitialized.Take(1).Subscribe(_ =>
                {
                    StartTutorial();
                }).AddTo(this);
            }
            else
            {
                // Input stays blocked until something releases it; in this class StartDutyEnd is
                // the place that calls SetInputBlocking(false).
                SceneSystemManager.SetInputBlocking(true);
            }
            // Every owned hotoke gets its pawn bundle, because any of them may later be spawned as
            // a wandering, duty or bath pawn.
            yield return AssetBundleManager.DownloadAssetBundles(
                    SingletonObject<GameData>.Instance.hotoke
                        .Select(a => AssetbundleID.CHARACTER_PAWN(a.hotoke_id)).ToArray());
            yield return AssetBundleManager.DownloadAssetBundles(
                SingletonObject<GameData>.Instance.hotoke
                    .Select(a => SoundConfigure.GetCommonVoiceBundleName(a.hotoke_id)).ToArray());
            // The shared pawn atlas is loaded before any pawn is instantiated.
            Pawn.LoadCommonAtlas();
            cameraModel.Initialize(camera);

            SoundManager.ChangeBGM(
                SoundConfigure.GetCommonBgmId(BgmId.ID_00008_EVENT_USUALLY), 0.0f, 1.0f);
            gardenAPIManager.gardenController = this;
            yield return furnitureInventoryView.DoInitialize();
            yield return furnitureShopView.DoInitialize();
            yield return honzonSettingView.DoInitialize();
            yield return dutyView.DoInitialize();
            dutyView.gardenController = this;
            yield return gardenVisitUIObj.DoInitialize();

            // ObserveEveryValueChanged polls once per frame, so the header appears and disappears
            // with the top UI without explicit calls.
            topUiView.ObserveEveryValueChanged(a => a.gameObject.activeSelf)
                .Subscribe(a =>
                {
                    HeaderManager.controller.headerVisible = a;
                });

            // The global tap effect is switched off while the screenshot UI is active and back on
            // when it closes.
            screenshotUIObject.gameObject.ObserveEveryValueChanged(a => a.gameObject.activeSelf)
                .Subscribe(a =>
                {
                    SingletonMonoBehaviour<TapEffectSystemManager>.Instance.enabled = (!a);
                });

            // The cell views must exist before KeyBind: the background tap handler and the drag
            // streams convert positions through WorldToFloorGrid and WorldToWallGrid, which search
            // these views.
            yield return InitializeMovableCell();
            yield return InitializeWallCell();

            // Both overlays stay hidden until ShowGrid is called for a placement or a pinch.
            movableCellViewObject.SetActive(false);
            settableWallCellViewObject.SetActive(false);

            KeyBind();

            // A single marker is reused for every pawn pinch.
            pawnPinchCell = Object.Instantiate(pawnPinchCellPref);
            pawnPinchCell.name = "PawnPinchCell";
            pawnPinchCell.gameObject.SetActive(false);

            // Visit path: the request is sent for the stored visitUser and awaited, then visitUser
            // is cleared so the next Initialize takes the own-garden path.
            if (SingletonObject<VisitUserData>.Instance.visitUser != null)
            {
                yield return OtherUserGardenVisit();
                SingletonObject<VisitUserData>.Instance.visitUser = null;
            }
            else
            {
                // Own-garden path: the main UI is shown before the garden request is sent.
                showNormalUI();
                yield return gardenAPIManager.SendGardenRequest();
            }
        }

        private void StartTutorial()
        {
            // Runs after Initialize has finished (it is subscribed to OnInitialized), so every
            // view reference handed over here is already initialized.
            gardenTutorialController.gameObject.SetActive(true);
            gardenTutorialController.controller = this;
            gardenTutorialController.editLayoutButton = topUiView.editLayoutButton;
            gardenTutorialController.honzonButton = topUiView.honzonButton;
            gardenTutorialController.furnitureListButton = makeoverTopView.furnitureListButton;
            gardenTutorialController.model = model;
            gardenTutorialController.gardenAPIManager = gardenAPIManager;
            gardenTutorialController.furniturePlacementView = furniturePlacementView;
            gardenTutorialController.honzonSettingView = honzonSettingView;
            gardenTutorialController.furnitureInventoryView = furnitureInventoryView;
            gardenTutorialController.GardenTutorialStart();
        }

        protected override void Release()
        {

        }

        /// <summary>
        /// Raw mouse-down positions, pushed each frame from KeyBind and exposed read-only through
        /// OnScreenClickAsObservable.
        /// </summary>
        private Subject<Vector2> OnScreenClickStream = new Subject<Vector2>();

        public System.IObservable<Vector2> OnScreenClickAsObservable
        {
            get { return OnScreenClickStream.AsObservable(); }
        }

        private void KeyBind()
        {
            // Emits the mouse position on every frame where the left button goes down, whether or
            // not the pointer is over UI; subscribers filter that themselves.
            this.UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(0))
                .Subscribe(_ => { OnScreenClickStream.OnNext(Input.mousePosition); });
            // Most handlers below follow one pattern: set the sound effect, set
            // currentViewModeType, then call showMenuUI to rebuild the panels for the new mode.
            topUiView.backButton.SetPlaySE(SeId.ID_00002_CANCEL);
            topUiView.backButton.onClick.AsObservable().Subscribe(_ =>
            {
                SceneSystemManager.ChangeScene(SceneID.HOME);
            });

            topUiView.dutyButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            topUiView.dutyButton.onClick.AsObservable().Subscribe(_ =>
            {
                // The exec button is re-enabled each time the duty view opens, because
                // ClickDutyExecButton disables it after the first press.
                dutyView.EnableExecButton();
                currentViewModeType = ViewModeType.DUTY_SELECT;
                showMenuUI();
            });
            dutyView.OnClickBackButton = () =>
            {
                BackGardenTop();
            };
            dutyView.OnClickExecDutyButton = () =>
            {
                ClickDutyExecButton();
            };
            // Sends the finish request when the duty view reports that the duty has ended.
            dutyView.OnFinishDuty = () =>
            {
                gardenAPIManager.SendDutyFinishRequest();
            };

            topUiView.editLayoutButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            topUiView.editLayoutButton.onClick.AsObservable().Subscribe(_ =>
            {
                currentViewModeType = ViewModeType.FURNITURE_EDIT;
                showMenuUI();
            });

            topUiView.honzonButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            topUiView.honzonButton.onClick.AsObservable().Subscribe(_ =>
            {
                // The confirm button is re-enabled on each open, because
                // ClickPartyEditConfirmButton disables it after the first press.
                honzonSettingView.EnableConfirmButton();
                currentViewModeType = ViewModeType.PARTY_EDIT;
                showMenuUI();
            });
            honzonSettingView.OnClickCloseButton = () =>
            {
                BackGardenTop();
            };
            honzonSettingView.OnClickConfirmButton = () =>
            {
                ClickPartyEditConfirmButton();
            };

            topUiView.visitFriendButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            topUiView.visitFriendButton.onClick.AsObservable().Subscribe(_ =>
            {
                // The friend list is filled when the response arrives, through
                // UpDateViewByReseiveGardenFriendRequest.
                gardenAPIManager.SendGardenFriendRequest();
            });

            topUiView.visitRandomFriendButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            topUiView.visitRandomFriendButton.onClick.AsObservable().Subscribe(_ =>
            {
                ClickGardenRandomVisitButton();
            });

            gardenVisitUIObj.OnClickPraisedButton = () =>
            {
                gardenAPIManager.SendGardenPraiseRequest();
            };

            gardenVisitUIObj.OnClickRandomVisitButton = () =>
            {
                ClickGardenRandomVisitButton();
            };

            gardenVisitUIObj.OnClickBackButton = () =>
            {
                // A non-null user_info means a friend's garden is loaded, so going back stays in
                // FRIEND_VISIT; otherwise it returns to the garden top.
                bool fromOtherUserGarden = model.gardenVisitData.user_info != null;
                currentViewModeType = fromOtherUserGarden ? ViewModeType.FRIEND_VISIT : ViewModeType.GARDEN_TOP;
                showMenuUI();
            };
            gardenVisitUIObj.OnClickBackFromOtherGardenButton = () =>
            {
                // Leaving another user's garden reloads the garden scene, which runs Initialize
                // again with visitUser already cleared.
                SceneSystemManager.ChangeScene(SceneID.GARDEN);
            };

            // Confirming in the visit dialog sends the friend visit request for the selected
            // friend.
            gardenVisitUIObj.visitConfirmView.SetOnVisit(ClickGardenFriendVisitButton);
            gardenVisitUIObj.friendGardenUIView.friendListButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            gardenVisitUIObj.friendGardenUIView.friendListButton.OnClickAsObservable()
                .Subscribe(_ =>
                {
                    gardenAPIManager.SendGardenFriendRequest();
                });

            topUiView.screenShotButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            topUiView.screenShotButton.onClick.AsObservable().Subscribe(_ =>
            {
                currentViewModeType = ViewModeType.SCREEN_SHOT;
                showMenuUI();
            });
            var screenShotController = screenshotUIObject.GetComponent<ScreenShotController>();
            // The screenshot back and cancel handlers are only wired when the component exists.
            if (screenShotController)
            {
                screenShotController.OnClickBackBeforeButton = () =>
                {
                    BackGardenTop();
                };
                screenShotController.OnClickCancelAfterButton = () =>
                {
                    BackGardenTop();
                };
            }

            topUiView.hideUIButton.SetPlaySE(SeId.ID_00002_CANCEL);
            topUiView.hideUIButton.onClick.AsObservable().Subscribe(_ =>
           {
               // Hiding the UI shows a full-screen input area; tapping that area brings the UI
               // back.
               topMenuHideUIInputArea.gameObject.SetActive(true);
               hideNormalUI();
               ActiveTopUI(false);
           });

            topMenuHideUIInputArea.SetPlaySE(SeId.ID_00002_CANCEL);
            topMenuHideUIInputArea.OnPointerClickAsObservable().Subscribe(_ =>
           {
               topMenuHideUIInputArea.gameObject.SetActive(false);
               // In FRIEND_VISIT the visit panels are rebuilt the same way as showMenuUI's
               // FRIEND_VISIT branch; any other mode goes back to the normal garden UI.
               if (currentViewModeType == ViewModeType.FRIEND_VISIT)
               {
                   gardenVisitUIObj.gameObject.SetActive(true);
                   gardenVisitUIObj.friendPraiseResultView.gameObject.SetActive(false);
                   gardenVisitUIObj.friendListUiObj.SetActive(false);
                   gardenVisitUIObj.visitConfirmView.gameObject.SetActive(false);
                   gardenVisitUIObj.friendGardenUIView.gameObject.SetActive(true);
                   ActiveTopUI(true);
               }
               else
               {
                   ActiveTopUI(true);
                   showNormalUI();
               }
           });

            //リンデンの木をクリックしたらプレゼント取得処理走る
            lindenObj.camera = camera;
            // Tapping the linden sends the linden request.
            lindenObj.AddListenerToLindenObjectClick(() =>
            {
                gardenAPIManager.SendGardenLindenRequest();
            });

            // The linden is draggable through the same streams as furniture; those streams
            // recognize it by IsLindenObj and by its LINDEN category.
            SubscribeAsDraggableGardenObject(lindenObj.GetComponent<GardenObjectController>());

            lindenPlacementView.cancelButton.SetPlaySE(SeId.ID_00002_CANCEL);
            lindenPlacementView.cancelButton.onClick.AsObservable().Subscribe(_ =>
           {
               LindenSettingCancelButton();
           });

            lindenPlacementView.confirmButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            lindenPlacementView.confirmButton.onClick.AsObservable().Subscribe(_ =>
          {
              ConfirmLindenPlacement();
          });

            GameData.OnUpdated.Subscribe(_ =>
           {
               // Refreshed on every GameData update. "N0" adds group separators and no decimals,
               // so 12345 is shown as "12,345" under an English culture.
               furnitureCoinText.text = string.Empty + Brasatia.Furniture.GetCoinQuantity().ToString("N0");
           }).AddTo(this);

            makeoverTopView.furnitureEditBackButton.SetPlaySE(SeId.ID_00002_CANCEL);
            makeoverTopView.furnitureEditBackButton.onClick.AsObservable().Subscribe(_ =>
            {
                BackGardenTop();
            });

            makeoverTopView.furnitureListButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            makeoverTopView.furnitureListButton.onClick.AsObservable().Subscribe(_ =>
             {
                 currentViewModeType = ViewModeType.FURNITURE_LIST;
                 showMenuUI();
             });

            makeoverTopView.furnitureBuyButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            makeoverTopView.furnitureBuyButton.onClick.AsObservable().Subscribe(_ =>
             {
                 currentViewModeType = ViewModeType.FURNITURE_BUY;
                 showMenuUI();
             });

            makeoverTopView.layoutSaveButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            makeoverTopView.layoutSaveButton.onClick.AsObservable().Subscribe(_ =>
             {
                 // Save and load both open the dialog with favorites[0], so layoutStartData must
                 // already hold at least one favorite by the time either button is pressed.
                 favoriteLayoutView.GetComponent<FavoriteLayoutController>().ShowDialog(true, model.layoutStartData.favorites[0]);
             });
            favoriteLayoutView.GetComponent<FavoriteLayoutController>().AddListenerToSaveButtonClick(() =>
           {
               // The dialog's save button sends the layout save request; the load button below
               // sends the layout load request.
               gardenAPIManager.SendLayoutSaveRequest();
           });

            makeoverTopView.layoutLoadButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            makeoverTopView.layoutLoadButton.onClick.AsObservable().Subscribe(_ =>
            {
                favoriteLayoutView.GetComponent<FavoriteLayoutController>().ShowDialog(false, model.layoutStartData.favorites[0]);
            });
            favoriteLayoutView.GetComponent<FavoriteLayoutController>().AddListenerToLoadButtonClick(() =>
           {
               gardenAPIManager.SendGardenLayoutLoadRequest();
           });

            furnitureInventoryView.furnitureInventoryCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
            // Closing the inventory returns to the edit top (FURNITURE_EDIT), which sends a new
            // layout start request from showMenuUI.
            furnitureInventoryView.furnitureInventoryCloseButton.onClick.AsObservable().Subscribe(_ =>
              {
                  currentViewModeType = ViewModeType.FURNITURE_EDIT;
                  showMenuUI();
              });

            furnitureInventoryView.inventoryFurnitureBuyButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            furnitureInventoryView.inventoryFurnitureBuyButton.onClick.AsObservable().Subscribe(_ =>
             {
                 currentViewModeType = ViewModeType.FURNITURE_BUY;
                 showMenuUI();
             });

            // Tab changes go through SelectTabInventory, which stores the tab in model before
            // rebuilding the list.
            furnitureInventoryView.OnTabSelected.Subscribe(a =>
            {
                SelectTabInventory(a);
            });

            furnitureShopView.furnitureShopCloseButton.SetPlaySE(SeId.ID_00002_CANCEL);
            furnitureShopView.furnitureShopCloseButton.onClick.AsObservable().Subscribe(_ =>
              {
                  currentViewModeType = ViewModeType.FURNITURE_EDIT;
                  showMenuUI();
              });

            furnitureShopView.shopFurnitureEditButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            furnitureShopView.shopFurnitureEditButton.onClick.AsObservable().Subscribe(_ =>
             {
                 currentViewModeType = ViewModeType.FURNITURE_LIST;
                 showMenuUI();
             });

            furnitureShopView.OnTabSelected.Subscribe(a =>
            {
                SelectTabShop(a);
            });

            furnitureDialogController.furnitureDialogDetailView.closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
            furnitureDialogController.furnitureDialogDetailView.closeButton
                .onClick.AsObservable().Subscribe(_ =>
                {
                    // When the lock was toggled, the dialog stays open until the protect-status
                    // response is handled in UpdateViewByReceiveSetFurnitureProtectStatusRequest,
                    // which closes it; without a change it closes at once.
                    if (furnitureDialogController.furnitureDialogDetailView.IsLockStatusChanged)
                    {
                        gardenAPIManager.SendSetFurnitureProtectStatusRequest(
                            furnitureDialogController.currentFurnitureData.furnitureId,
                            furnitureDialogController.furnitureDialogDetailView.isLocked.Value);
                    }
                    else
                    {
                        furnitureDialogController.gameObject.SetActive(false);
                    }
                });

            furniturePlacementView.cancelButton.SetPlaySE(SeId.ID_00002_CANCEL);
            furniturePlacementView.cancelButton.onClick.AsObservable().Subscribe(_ =>
           {
               FurnitureSettingCancelButton();
           });

            furniturePlacementView.removeButton.SetPlaySE(SeId.ID_00002_CANCEL);
            furniturePlacementView.removeButton.onClick.AsObservable().Subscribe(_ =>
           {
               FurnitureSettingRemoveButton();
           });

            furniturePlacementView.rotationButton.SetPlaySE(SeId.ID_00003_SELECT);
            furniturePlacementView.rotationButton.onClick.AsObservable().Subscribe(_ =>
            {
                FurnitureRotationButton();
            });

            furniturePlacementView.purchaseButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            furniturePlacementView.purchaseButton.onClick.AsObservable().Subscribe(_ =>
             {
                 BuyTrialFurniture();
             });

            furniturePlacementView.confirmButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            furniturePlacementView.confirmButton.onClick.AsObservable().Subscribe(_ =>
            {
                ConfirmFurniturePlacement();
            });

            furniturePlacementView.backgroundCancelButton.SetPlaySE(SeId.ID_00002_CANCEL);
            furniturePlacementView.backgroundCancelButton.onClick.AsObservable().Subscribe(_ =>
        {
            BgSettingCancelButton();
        });

            furniturePlacementView.backgroundPurchaseButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            // Hides the placement view, marks the dialog as a trial purchase and opens it with the
            // sprite saved by ClickShopTrialButton.
            furniturePlacementView.backgroundPurchaseButton.onClick.AsObservable().Subscribe(_ =>
           {
               furniturePlacementView.gameObject.SetActive(false);
               furnitureDialogController.isTrial = true;
               ShowFurnitureDetailWindow(FurnitureDialogController.ViewType.SHOP_BUY_TRIAL, trialFurnitureSprite);
           });

            furniturePlacementView.backgroundConfirmButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            // Keeps the floor, wall or background image already applied by
            // PlaceSingletonFurniture, marks the layout as changed and returns to the edit top.
            furniturePlacementView.backgroundConfirmButton.onClick.AsObservable().Subscribe(_ =>
        {
            isNewFurniture = false;
            isChangeLayout = true;
            currentViewModeType = ViewModeType.FURNITURE_EDIT;
            showMenuUI();
        });

            furnitureInventoryView.furnitureInventoryFillterButton.SetPlaySE(SeId.ID_00001_CONFIRM);
            furnitureInventoryView.furnitureInventoryFillterButton.onClick.AsObservable().Subscribe(_ =>
             {
             });
            furnitureInventoryView.furnitureInventorySortOrderButton.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureInventoryView.furnitureInventorySortOrderButton.onClick.AsObservable().Subscribe(_ =>
            {
            });

            // Background taps are handled only when input is allowed and no UI element is under
            // the pointer. WorldToFloorGrid returns (-1,-1) when the point is near no floor cell,
            // so the negative check drops taps outside the grid.
            OnScreenClickAsObservable.Where(_ => allowScreenInput && 0 == UGUI.RaycastAll().Count)
                .Subscribe(_ =>
                {
                    var p = camera.ScreenToWorldPoint(Input.mousePosition);
                    var v = WorldToFloorGrid(p.x, p.y);
                    if (v.x >= 0 && v.y >= 0)
                    {
                        model.setPosX = (int)v.x;
                        model.setPosY = (int)v.y;
                        UpdateCurrentPosCell();
                    }
                });

            //-----------------------------
            //毎フレーム呼ばれる
            this.UpdateAsObservable()
                       .Subscribe(_ =>
                       {
                           // Per-frame polling of pawn states: wandering pawns that finished a
                           // step, duty pawns heading back, and bath pawns that finished recovery.
                           CheckIdlePawnMoveComplete();
                           CheckDutyPawnActionComplete();
                           CheckPurifyPawnActionComplete();
                       });

            topUiView.cameraZoomInButton.SetPlaySE(SeId.ID_00003_SELECT);
            topUiView.cameraZoomInButton.OnClickAsObservable().Subscribe(_ =>
            {
                // A negative delta zooms in and a positive delta zooms out, 0.1 per press.
                cameraModel.ChangeCameraZoomSize(-0.1f);
            });
            topUiView.cameraZoomOutButton.SetPlaySE(SeId.ID_00003_SELECT);
            topUiView.cameraZoomOutButton.OnClickAsObservable().Subscribe(_ =>
            {
                cameraModel.ChangeCameraZoomSize(0.1f);
            });
            // The dialog callbacks route to the Click* methods; buy and sell pass the dialog's
            // current furniture id and the quantity chosen in its trade view.
            furnitureDialogController.OnClickBuyResultConfirmButton = () =>
            {
                ClickBuyResultConfirmButton();
            };
            furnitureDialogController.OnClickBuyButton = () =>
            {
                ClickBuyButton(furnitureDialogController.currentFurnitureData.furnitureId,
                    furnitureDialogController.furnitureDialogTradeView.quantity.Value);
            };
            furnitureDialogController.OnClickTradeCancelButton = () =>
            {
                ClickTradeCancelButton(furnitureDialogController.currentFurnitureData.furnitureId);
            };
            furnitureDialogController.OnClickSellResultConifirmButton = () =>
            {
                ClickSellResultConifirmButton();
            };
            furnitureDialogController.OnClickSellButton = () =>
            {
                ClickSellButton(furnitureDialogController.currentFurnitureData.furnitureId,
                    furnitureDialogController.furnitureDialogTradeView.quantity.Value);
            };

            // Both menu buttons start ToggleMenu, which decides the direction from the menu's
            // current position.
            OnPushMenuOpenButton = menuOpenButton.onClick.AsObservable();
            OnPushMenuOpenButton.Subscribe(_ => StartCoroutine(ToggleMenu()));
            OnPushMenuCloseButton = menuCloseButton.onClick.AsObservable();
            OnPushMenuCloseButton.Subscribe(_ => StartCoroutine(ToggleMenu()));
        }

        /// <summary>
        /// placed,edit,houzonからアイドル状態で徘徊中（ぶつかって
        /// 立ってる状態から）nextCellにいく
        /// </summary>
        private void CheckIdlePawnMoveComplete()
        {
            if (model.currentPawnList != null && model.currentPawnList.Count >= 1)
            {
                foreach (var obj in model.currentPawnList)
                {
                    if (obj != null)
                    {
                        var controller = obj.GetComponent<GardenObjectController>();
                        if (controller != null)
                        {
                            // ACTION_FINISH marks a pawn that has reached its target cell. The
                            // target becomes its current cell, a new free neighbour is chosen, and
                            // the pawn is snapped onto the reached cell, so wandering goes one
                            // cell per step.
                            if (controller.currentActionStateType == PawnActionStateType.ACTION_FINISH)
                            {
                                controller.currentPosX = controller.afterPosX;
                                controller.currentPosY = controller.afterPosY;

                                // The next target is picked from the reached cell before
                                // SetPosition snaps the pawn to it.
                                CommandPawnToMoveNextCell(controller.currentPosX, controller.currentPosY, controller);
                                controller.SetPosition(controller.currentPosX, controller.currentPosY);
                            }
                        }
                    }
                }
            }
        }

        private void CheckPurifyPawnActionComplete()
        {
            // recoveringPawnList and recoveringHotokeDataList are parallel bath-slot arrays: index
            // i holds the pawn and the hotoke id of slot i.
            if (model.recoveringPawnList == null || model.recoveringPawnList.Length == 0)
            {
                return;
            }
            for (int i = 0; i < model.recoveringPawnList.Length; i++)
            {
                if (model.recoveringPawnList[i] == null)
                {
                    continue;
                }
                var controller = model.recoveringPawnList[i].GetComponent<GardenObjectController>();
                if (controller == null)
                {
                    continue;
                }
                // A bath pawn is done once its action is RECOVERY_FINISH and its movement has
                // ended; its slot is then freed and refilled.
                if (controller.currentPawnActionType == PawnActionType.RECOVERY_FINISH
                    && controller.currentMoveState == PawnMoveStateType.MOVE_END)
                {
                    Object.Destroy(model.recoveringPawnList[i]);
                    model.recoveringPawnList[i] = null;
                    // 0 marks the slot as free; SetPawnInBath takes the first index that holds 0.
                    model.recoveringHotokeDataList[i] = 0;
                    GameObject setPawn = null;
                    foreach (var recoveryHotokeData in model.reserveRecoverHotokeDataList)
                    {
                        // SetPawnInBath returns null for an id of 0, for a hotoke already in the
                        // garden, or when no slot is free, so the loop moves on to the next
                        // candidate until one is seated.
                        setPawn = SetPawnInBath(recoveryHotokeData);
                        if (setPawn != null)
                        {
                            break;
                        }
                    }
                    if (setPawn == null)
                    {
                        //予備がいない場合、データ再取得
                        UpdateReserveRecoveryData();
                    }
                }
            }
        }

        /// <summary>
        /// 仏務中の徘徊役担当から離れた状態から徘徊モードに戻る
        /// もどる際に仏務時に減っていた徘徊役を補充する
        /// （２人以上になった場合は減る
        /// </summary>
        private void CheckDutyPawnActionComplete()
        {
            if (model.currentDutyPawnList == null || model.currentDutyPawnList.Count == 0)
            {
                return;
            }
            for (int i = 0; i < model.currentDutyPawnList.Count; i++)
            {
                if (model.currentDutyPawnList[i] == null)
                {
                    continue;
                }
                var controller = model.currentDutyPawnList[i].GetComponent<GardenObjectController>();
                if (controller == null)
                {
                    continue;
                }
                // A duty pawn that has started its return move is removed at once and its duty
                // slot is handed to another duty hotoke.
                if (controller.currentActionStateType == PawnActionStateType.FINISH_RETURN_MOVE
                    && controller.currentMoveState == PawnMoveStateType.MOVE_START)
                {
                    controller.PawnDestroy();
                    model.currentDutyPawnList.RemoveAt(i);
                    model.currentDutyHotokeList.Remove(controller.hotokeId);

                    // UpdateCurrentDutyPawn returns null when no duty hotoke id is left or two
                    // duty pawns already exist; then the duty pawns are rebuilt from garden data,
                    // which also handles a duty that has finished.
                    var addDutyPawnList = UpdateCurrentDutyPawn();
                    if (addDutyPawnList == null)
                    {
                        ResetCurrentDutyPawn();
                        SetCurrentDutyHotokeByData();
                    }
                }
            }
        }

        /// <summary>
        /// 仏務開始ボタンタップ
        /// </summary>
        public void ClickDutyExecButton()
        {
            // Guards against a second press while the start request is pending: the button is
            // disabled just before the request and re-enabled by the duty button handler in
            // KeyBind.
            if (!dutyView.IsEnableExecButton)
            {
                // 処理中
                return;
            }
            // When the duty cannot start, a popup is shown and no request is sent.
            if (!dutyView.CanExecDuty())
            {
                // 開始確認ポップアップ表示
                dutyView.CreateNotCanExecConfirmPopup();
                return;
            }
            dutyView.DisableExecButton();
            gardenAPIManager.SendDutyStartRequest();
        }

        /// <summary>
        /// 本尊編集ボタンタップ
        /// </summary>
        public void ClickPartyEditConfirmButton()
        {
            // Same double-press guard as the duty button: the confirm button is disabled before
            // the request and re-enabled when the party view is opened again.
            if (!honzonSettingView.IsEnableHonzonSettingConfirmButton)
            {
                return;
            }
            honzonSettingView.DisableConfirmButton();
            gardenAPIManager.SendGardenPartyUpdateRequest();
        }

        public void ClickGardenFriendVisitButton()
        {
            gardenAPIManager.SendGardenFriendVisitRequest();
        }

        public void ClickGardenRandomVisitButton()
        {
            //ランダム訪問をしたらフレンドリストからの結果じゃなくしちゃうので、ちゃんとnullにして呼ぶ
            if (gardenAPIManager.isReceived == false)
            {
                gardenVisitUIObj.selectedFriendData = null;
            }
            gardenAPIManager.SendGardenFriendVisitRequest();
        }

        private IEnumerator OtherUserGardenVisit()
        {
            // The friend stored in VisitUserData becomes the selected friend, so the visit request
            // targets that user.
            gardenVisitUIObj.selectedFriendData = SingletonObject<VisitUserData>.Instance.visitUser;
            gardenAPIManager.SendGardenFriendVisitRequest();

            // Initialize waits on this coroutine, so visitUser is only cleared after the visit
            // response has arrived.
            yield return new WaitWhile(() => gardenAPIManager.isReceived == false);
        }

        public void UpdatePostButton()
        {
        }


        /// <summary>
        /// 庭更新業務
        /// </summary>
        /// <returns>The up date view by reseive garden request.</returns>
        public IEnumerator UpDateViewByReseiveGardenRequest()
        {
            // Applies a fresh garden response. Outside the garden top it goes back through
            // BackGardenTop, which sends a layout update instead when isChangeLayout is set; at
            // the top only the header is refreshed.
            if (currentViewModeType != ViewModeType.GARDEN_TOP)
            {
                BackGardenTop();
            }
            else
            {
                UpdateHeaderUI();
            }
            // The grids are rebuilt before the layout is loaded, because LoadFurnitureLayout marks
            // footprints in movableCellList and finds cell views by name.
            yield return StartCoroutine(InitializeMovableCell());
            yield return StartCoroutine(InitializeWallCell());
            LoadFurnitureLayout();
            // A scene argument of FurnitureBuy opens the shop directly after loading. The argument
            // is reset to None so the jump happens once.
            if (BrasatiaSceneArgument.processingType == BrasatiaSceneArgument.ProcessingType.FurnitureBuy)
            {
                currentViewModeType = ViewModeType.FURNITURE_BUY;
                showMenuUI();
                SetPawnVisible(false);
                BrasatiaSceneArgument.processingType = BrasatiaSceneArgument.ProcessingType.None;
            }
        }

        /// <summary>
        /// レイアウト編集開始処理
        /// </summary>
        public IEnumerator UpDateViewByReseiveLayoutStartRequest()
        {
            // The layout start response holds owned furniture; turning it into inventory entries
            // with placed counts is done in SetFurnitureInventoryByData.
            SetFurnitureInventoryByData();
            yield return null;
        }

        public IEnumerator UpDateViewByReseiveGardenVisitRequest()
        {
            // Empty party slots (hotoke id 0) are skipped; the other party members need their pawn
            // bundles before they can be spawned.
            var hotokeIds = model.gardenVisitData.party.Where(a => a.hotoke_id != 0).Select(
                a => AssetbundleID.CHARACTER_PAWN(a.hotoke_id));
            yield return AssetBundleManager.DownloadAssetBundles(hotokeIds.ToArray());
            yield return StartCoroutine(InitializeMovableCell());
            yield return StartCoroutine(InitializeWallCell());

            // The mode must be FRIEND_VISIT before LoadFurnitureLayout runs: that is what makes it
            // read the visit layout, skip the drag subscriptions and place the friend's party
            // instead of the own pawns.
            currentViewModeType = ViewModeType.FRIEND_VISIT;
            LoadFurnitureLayout();
            // Showers are stopped because no bath pawns are placed in a visited garden.
            foreach (var shower in waterfallList)
            {
                shower.StopShower();
            }
            yield return null;
        }

        public IEnumerator UpDateViewByReseiveGardenFriendRequest()
        {
            // The friend list is filled before the mode switch, so FRIEND_SELECT opens on current
            // data.
            yield return StartCoroutine(UpdateFriendListByData());
            currentViewModeType = ViewModeType.FRIEND_SELECT;
            showMenuUI();
        }

        private IEnumerator UpdateFriendListByData()
        {
            gardenVisitUIObj.SetFriendListData(model.gardenFriendData);
            yield return null;
        }

        public void UpDateViewByReceiveFriendRequest()
        {
            // The completion popup is instantiated from the confirm view's template and placed in
            // the header's front UI layer.
            GameObject popup = Object.Instantiate(
                gardenVisitUIObj.visitConfirmView.friendRequestCompleteGObjOriginal);
            HeaderManager.SetFrontUI(popup);
            var commonPopup = popup.GetComponent<CommonPopup>();
            commonPopup.Initialize();

            // The friend garden panel is refreshed from the stored visit data, then the confirm
            // view is closed.
            gardenVisitUIObj.SetFriendGardenData(model.gardenVisitData, hotokeIconList);
            gardenVisitUIObj.visitConfirmView.gameObject.SetActive(false);
        }

        public void UpdateViewByReceiveSetFurnitureProtectStatusRequest()
        {
            // Closes the detail dialog once the lock change has been accepted.
            furnitureDialogController.gameObject.SetActive(false);

            //ロック情報を更新したので家具データのロック状態も更新する。
            var furnitureId = furnitureDialogController.currentFurnitureData.furnitureId;
            // Finds the inventory row for this furniture; Single throws unless exactly one row,
            // and below exactly one GameData entry, has this id.
            var inventoryItemView =
                furnitureInventoryView.currentInventoryPrefabList.Select(a => a.GetComponent<FurnitureListItemView>())
                    .Single(a => a.furnitureData.furnitureId == furnitureId).detailView
                    .GetComponent<FurnitureListItemInventoryView>();
            // The sell button is only enabled for unprotected furniture (is_protected == 0).
            inventoryItemView.sellButton.interactable =
                SingletonObject<GameData>.Instance.furniture.Single(a => a.furniture_id == furnitureId).is_protected ==
                0;
        }

        /// <summary>
        /// 庭にいるときメインのUI表示切り替え
        /// </summary>
        private void showNormalUI()
        {
            // Main menu and garden info panel for the garden top.
            MainMenu.SetActive(true);
            GardenInfoObj.gameObject.SetActive(true);
        }

        /// <summary>
        /// 庭にいるときメインのUI表示切り替え
        /// </summary>
        private void hideNormalUI()
        {
            // The mode falls back to GARDEN_TOP except in FRIEND_VISIT, so the handler of the
            // full-screen input area knows which UI to bring back.
            if (currentViewModeType != ViewModeType.FRIEND_VISIT)
            {
                currentViewModeType = ViewModeType.GARDEN_TOP;
            }
            hideAllMenuUI();
        }

        private void UpdateHeaderUI()
        {
            // The header is only refreshed once garden data has been received.
            if (model.gardenData != null)
            {
                HeaderManager.controller.UpdateHeader();
            }
        }

        public void ActiveTopUI(bool active)
        {
            TopMenuUI.SetActive(active);
        }

        public void hideAllMenuUI()
        {
            // Hides every mode panel and the garden info panel; showMenuUI calls this before
            // enabling the panels of the new mode.
            MainMenu.SetActive(false);
            dutyView.gameObject.SetActive(false);
            furnitureEdlitUIObject.SetActive(false);
            honzonSettingView.gameObject.SetActive(false);
            gardenVisitUIObj.gameObject.SetActive(false);
            screenshotUIObject.SetActive(false);
            bulkDetailUIObject.gameObject.SetActive(false);
            GardenInfoObj.gameObject.SetActive(false);
        }

        private IEnumerator ToggleMenu()
        {
            var rect = menuObject.transform.GetComponent<RectTransform>();
            const float upPosX = 794f;
            const float downPosX = 216f;
            float taregtX = upPosX;
            // At or beyond x = 794 the menu moves to x = 216 and the close button is shown;
            // anywhere else it moves to x = 794 and the open button is shown.
            if (rect.anchoredPosition.x >= upPosX)
            {
                taregtX = downPosX;

                menuOpenButton.gameObject.SetActive(false);
                menuCloseButton.gameObject.SetActive(true);
            }
            else
            {
                menuOpenButton.gameObject.SetActive(true);
                menuCloseButton.gameObject.SetActive(false);
            }
            var targetPosition = new Vector2(taregtX, rect.anchoredPosition.y);
            // Each of 20 frames moves 20% of the remaining gap, leaving 0.8^20 ≈ 1.2% of it (about
            // 7 units of the 578-unit gap); the assignment after the loop snaps that rest away.
            for (var i = 0; i < 20; i++)
            {
                Debug.Log("anchoredPosition=" + rect.anchoredPosition);
                rect.anchoredPosition = Vector2.Lerp(rect.anchoredPosition, targetPosition, 0.2f);
                yield return null;
            }
            rect.anchoredPosition = targetPosition;
        }

        private void BackGardenTop()
        {
            // With unsaved layout changes the layout update request is sent and the mode is left
            // unchanged here; without changes the UI goes straight back to the top.
            if (isChangeLayout)
            {
                gardenAPIManager.SendLayoutUpdateRequest();
            }
            else
            {
                currentViewModeType = ViewModeType.GARDEN_TOP;
                showMenuUI();
            }
        }

        public void showMenuUI()
        {
            // While a new piece is being placed, every other placed object loses its collider so
            // only the new piece can be hit; in every other mode colliders are turned back on.
            if (currentViewModeType == ViewModeType.FURNITURE_SETTING && isNewFurniture)
            {
                SetPlacedFurnituresInteractivity(false);
            }
            else
            {
                SetPlacedFurnituresInteractivity(true);
            }
            // Everything is hidden first and each case turns back on only its own panels; cases
            // that do not call ActiveTopUI(true) leave the top UI hidden.
            ActiveTopUI(false);
            hideAllMenuUI();

            ActiveTopUI(false);

            Debug.Log("showMenuUI:currentViewModeType=" + currentViewModeType);

            switch (currentViewModeType)
            {
                case ViewModeType.GARDEN_TOP:
                    showNormalUI();
                    ActiveTopUI(true);
                    SetPawnVisible(true);
                    GardenInfoObj.gameObject.SetActive(true);
                    // The garden info panel sits at the lower y on the garden top and at the upper
                    // y in the edit-related modes.
                    GardenInfoObj.anchoredPosition = new Vector2(GARDENINFO_X, GARDENINFO_DOWN_Y);
                    UpdateHeaderUI();
                    HideGrid();
                    break;
                case ViewModeType.DUTY_SELECT:
                    dutyView.gameObject.SetActive(true);
                    dutyView.SetDutyViewData(model.gardenData.party, model.gardenData.duty);
                    dutyView.SetDutyView(true, false);
                    break;
                case ViewModeType.FURNITURE_EDIT:
                    GardenInfoObj.gameObject.SetActive(true);
                    GardenInfoObj.anchoredPosition = new Vector2(GARDENINFO_X, GARDENINFO_UP_Y);
                    // Entering the edit top requests layout start data each time, which refreshes
                    // owned furniture for the inventory.
                    gardenAPIManager.SendLayoutStartRequest();
                    furnitureEdlitUIObject.SetActive(true);
                    makeoverTopView.gameObject.SetActive(true);
                    furnitureInventoryView.gameObject.SetActive(false);
                    furnitureShopView.gameObject.SetActive(false);
                    furniturePlacementView.gameObject.SetActive(false);
                    SetPawnVisible(false);
                    HideGrid();
                    break;
                // Sets up the edit top like FURNITURE_EDIT, then switches to the shop view instead
                // and clears the new and trial placement flags; ClickSellResultConifirmButton
                // leads here.
                case ViewModeType.FURNITURE_EDIT_BUY:
                    GardenInfoObj.gameObject.SetActive(true);
                    GardenInfoObj.anchoredPosition = new Vector2(GARDENINFO_X, GARDENINFO_UP_Y);
                    gardenAPIManager.SendLayoutStartRequest();
                    furnitureEdlitUIObject.SetActive(true);
                    makeoverTopView.gameObject.SetActive(true);
                    furnitureInventoryView.gameObject.SetActive(false);
                    furniturePlacementView.gameObject.SetActive(false);
                    SetPawnVisible(false);
                    //購入結果画面⇒再度購入画面
                    furnitureShopView.gameObject.SetActive(true);
                    makeoverTopView.gameObject.SetActive(false);
                    furnitureInventoryView.gameObject.SetActive(false);
                    furniturePlacementView.gameObject.SetActive(false);
                    UpdateShopList();
                    isNewFurniture = false;
                    isTrialSetting = false;
                    HideGrid();
                UpdateHeaderUI();
                break;
                case ViewModeType.FURNITURE_LIST:
                    GardenInfoObj.gameObject.SetActive(true);
                    GardenInfoObj.anchoredPosition = new Vector2(GARDENINFO_X, GARDENINFO_UP_Y);
                    furnitureEdlitUIObject.SetActive(true);
                    makeoverTopView.gameObject.SetActive(false);
                    furnitureInventoryView.gameObject.SetActive(true);
                    furniturePlacementView.gameObject.SetActive(false);
                    furnitureShopView.gameObject.SetActive(false);
                    // The owned count shown in the inventory is refreshed on each open.
                    UpdateFurnitureCountView();
                    SetPawnVisible(false);
                    UpdateHeaderUI();
                    break;
                case ViewModeType.FURNITURE_SETTING:
                    furnitureEdlitUIObject.SetActive(true);
                    makeoverTopView.gameObject.SetActive(false);
                    furnitureInventoryView.gameObject.SetActive(false);
                    furnitureShopView.gameObject.SetActive(false);
                    SetPawnVisible(false);
                    furniturePlacementView.gameObject.SetActive(true);
                    // The last argument is true for an already placed piece, so the placement view
                    // can show options that only apply to it; the confirm and purchase buttons
                    // then follow the validity of the current cell.
                    furniturePlacementView.SetView(isTrialSetting, false, !isNewFurniture);
                    UpdateFurnitureSettingConfirmButton();
                    ShowGrid(viewGridType);
                    // The cancel button is hidden until the furniture tutorial has been cleared.
                    if (GameData.CheckClearTutorialFlag(Consts.TutorialProgress.FURNITURE) == false)
                    {
                        furniturePlacementView.cancelButton.gameObject.SetActive(false);
                    }
                    break;
                case ViewModeType.BG_SETTING:
                    furnitureEdlitUIObject.SetActive(true);
                    makeoverTopView.gameObject.SetActive(false);
                    furnitureInventoryView.gameObject.SetActive(false);
                    furnitureShopView.gameObject.SetActive(false);
                    furniturePlacementView.gameObject.SetActive(true);
                    // Same placement view, with the second argument true for floor, wall and
                    // background images instead of a placed object.
                    furniturePlacementView.SetView(isTrialSetting, true, !isNewFurniture);
                    break;
                case ViewModeType.FURNITURE_BUY:
                    GardenInfoObj.gameObject.SetActive(true);
                    GardenInfoObj.anchoredPosition = new Vector2(GARDENINFO_X, GARDENINFO_UP_Y);
                    furnitureEdlitUIObject.SetActive(true);
                    makeoverTopView.gameObject.SetActive(false);
                    furnitureInventoryView.gameObject.SetActive(false);
                    furnitureShopView.gameObject.SetActive(true);
                    furniturePlacementView.gameObject.SetActive(false);
                    UpdateShopList();
                    UpdateHeaderUI();
                    break;
                case ViewModeType.PARTY_EDIT:
                    honzonSettingView.gameObject.SetActive(true);
                    // The party editor is filled with copies of the current party each time it
                    // opens.
                    UpdatePartyEditList();
                    break;
                case ViewModeType.FRIEND_SELECT:
                    ActiveTopUI(true);
                    gardenVisitUIObj.gameObject.SetActive(true);
                    gardenVisitUIObj.friendPraiseResultView.gameObject.SetActive(false);
                    // FRIEND_SELECT shows the friend list; FRIEND_VISIT below hides it and shows
                    // the friend garden panel instead.
                    gardenVisitUIObj.friendListView.gameObject.SetActive(true);
                    gardenVisitUIObj.visitConfirmView.gameObject.SetActive(false);
                    gardenVisitUIObj.friendGardenUIView.gameObject.SetActive(false);
                    break;
                case ViewModeType.FRIEND_VISIT:
                    ActiveTopUI(true);
                    gardenVisitUIObj.gameObject.SetActive(true);
                    gardenVisitUIObj.friendPraiseResultView.gameObject.SetActive(false);
                    gardenVisitUIObj.friendListUiObj.SetActive(false);
                    gardenVisitUIObj.visitConfirmView.gameObject.SetActive(false);
                    gardenVisitUIObj.friendGardenUIView.gameObject.SetActive(true);
                    break;
                case ViewModeType.SCREEN_SHOT:
                    screenshotUIObject.SetActive(true);
                    var screenShotController = screenshotUIObject.GetComponent<ScreenShotController>();
                    if (screenShotController != null)
                    {
                        // The screenshot view starts in its before-capture state.
                        screenShotController.ShowBeforeCaptureView();
                    }
                    break;
                // Like FURNITURE_EDIT, but with no layout start request and with the linden
                // placement view hidden instead of the furniture one.
                case ViewModeType.LINDEN_EDIT:
                    GardenInfoObj.gameObject.SetActive(true);
                    GardenInfoObj.anchoredPosition = new Vector2(GARDENINFO_X, GARDENINFO_UP_Y);
                    furnitureEdlitUIObject.SetActive(true);
                    makeoverTopView.gameObject.SetActive(true);
                    furnitureInventoryView.gameObject.SetActive(false);
                    furnitureShopView.gameObject.SetActive(false);
                    lindenPlacementView.gameObject.SetActive(false);
                    SetPawnVisible(false);
                    HideGrid();
                    break;
                case ViewModeType.LINDEN_SETTING:
                    furnitureEdlitUIObject.SetActive(true);
                    makeoverTopView.gameObject.SetActive(false);
                    furnitureInventoryView.gameObject.SetActive(false);
                    furnitureShopView.gameObject.SetActive(false);
                    SetPawnVisible(false);
                    lindenPlacementView.gameObject.SetActive(true);
                    // The linden placement view, then the grid type chosen when the linden was
                    // long-pressed.
                    lindenPlacementView.SetView(isTrialSetting, false);
                    ShowGrid(viewGridType);
                    break;
            }
        }

        //**** UpView 操作関係 *********
        public void ShowFurnitureDetailWindow(FurnitureDialogController.ViewType viewType, Sprite setSprite = null)
        {
            // Data is set before the dialog is activated, so it opens with the new content.
            furnitureDialogController.SetData(viewType, setSprite);
            furnitureDialogController.gameObject.SetActive(true);
        }

        public void UpdateFurnitureSettingConfirmButton()
        {
            // Stays false when nothing is being dragged, which disables confirm and purchase.
            bool isValidPos = false;
            if (model.currentDragObject != null)
            {
                var controller = model.currentDragObject;
                if (controller != null)
                {
                    if (!controller.isWallFurniture)
                    {
                        // Floor pieces are checked with footprint, area and occupancy rules; wall
                        // pieces with the wall bounds and wall occupancy.
                        isValidPos = IsCellMovable(controller.currentPosX, controller.currentPosY);
                    }
                    else
                    {
                        isValidPos = IsWallSettable(controller.currentPosX, controller.currentPosY);
                    }
                    // Rotation is only offered for floor pieces, and remove only for pieces that
                    // were already placed.
                    furniturePlacementView.rotationButton.interactable = !controller.isWallFurniture;
                    furniturePlacementView.removeButton.interactable = !isNewFurniture;
                }
            }
            furniturePlacementView.confirmButton.interactable = isValidPos;
            furniturePlacementView.purchaseButton.interactable = isValidPos;
        }

        private void SelectTabInventory(int tabNo)
        {
            // The tab is stored in model first because UpdateInventoryList reads it from there.
            model.selectedInventoryTabNo = tabNo;
            furnitureInventoryView.SelectTab(tabNo);
            UpdateInventoryList();
        }

        private void SelectTabShop(int tabNo)
        {
            // Same for the shop: UpdateShopList reads the tab from model.
            model.selectedShopTabNo = tabNo;
            furnitureShopView.SelectTab(tabNo);
            UpdateShopList();
        }

        private void UpdateFurnitureCountView()
        {
            // Counts placed objects in both lists, including the linden when it was added to the
            // floor list.
            furnitureInventoryView.textFurnitureCount.text =
                "所持数： " + (model.currentFurnitureList.Count + model.currentWallFurnitureList.Count);
        }

        /// <summary>
        /// 現在設置している、置物達を破棄
        /// 指令の本尊配置モードにする前に呼ばれている。
        /// </summary>
        private void ResetCurrentFurnitureSetting()
        {
            // Destroys placed objects except the scene object named LindenObject, which
            // LoadFurnitureLayout reuses instead of instantiating; both lists are then emptied, so
            // the linden is removed from the list but not destroyed.
            foreach (var obj in model.currentFurnitureList)
            {
                if (obj != null && obj.name != "LindenObject")
                {
                    Object.Destroy(obj);
                }
            }
            model.currentFurnitureList.Clear();
            foreach (var obj in model.currentWallFurnitureList)
            {
                if (obj != null)
                {
                    Object.Destroy(obj);
                }
            }
            model.currentWallFurnitureList.Clear();
        }

        //インベントリが表示された時に、各家具が配置されているかどうかを見る
        private void SetFurnitureInventoryByData()
        {
            // Builds one inventory entry per owned furniture with settingCount set to how many are
            // placed. Wall furniture counts matches in the wall list, floor tile, wall tile and
            // background count 1 when they are the current image, and everything else counts
            // matches in the floor list. Example: two placed copies of the same floor piece give
            // settingCount 2.
            if (model.layoutStartData != null && model.layoutStartData.furniture != null)
            {
                model.furnitureInventoryDataList = new List<FurnitureData>();
                model.furnitureInventoryDataList.Clear();

                foreach (var data in model.layoutStartData.furniture)
                {
                    if (data != null)
                    {
                        FurnitureData furnitureData = new FurnitureData(data.furniture_id);
                        if (furnitureData.furnitureMaster.category1 == FurnitureCategory1.WALL_FURNITURE)
                        {
                            foreach (var listItem in model.currentWallFurnitureList)
                            {
                                var controller = listItem.GetComponent<GardenObjectController>();
                                // Objects whose data has furniture id 0 are not counted.
                                if (controller != null && controller.currentFurnitureData != null && controller.currentFurnitureData.furniture_id != 0 && controller.currentFurnitureData.furniture_id == data.furniture_id)
                                {
                                    furnitureData.settingCount++;
                                }
                            }
                        }
                        else if (furnitureData.furnitureMaster.category1 == FurnitureCategory1.FLOOR_TILE)
                        {
                            if (model.currentFloorId == data.furniture_id)
                            {
                                furnitureData.settingCount = 1;
                            }
                        }
                        else if (furnitureData.furnitureMaster.category1 == FurnitureCategory1.WALL_TILE)
                        {
                            if (model.currentWallId == data.furniture_id)
                            {
                                furnitureData.settingCount = 1;
                            }
                        }
                        else if (furnitureData.furnitureMaster.category1 == FurnitureCategory1.BACKGROUND)
                        {
                            if (model.currentBgId == data.furniture_id)
                            {
                                furnitureData.settingCount = 1;
                            }
                        }
                        else
                        {
                            foreach (var listItem in model.currentFurnitureList)
                            {
                                var controller = listItem.GetComponent<GardenObjectController>();
                                if (controller != null && controller.currentFurnitureData != null && controller.currentFurnitureData.furniture_id != 0 && controller.currentFurnitureData.furniture_id == furnitureData.furnitureId)
                                {
                                    furnitureData.settingCount++;
                                }
                            }
                        }
                        model.furnitureInventoryDataList.Add(furnitureData);
                    }
                }
                // The visible list is rebuilt from the new entries right away.
                UpdateInventoryList();
            }
        }

        private void UpdatePartyEditList()
        {
            // New party objects are built so the editor works on copies of hotoke_id and slot_id
            // instead of the objects in model.gardenData.party.
            var partyDatas = new List<ResponseGardenParty>();
            foreach (var data in model.gardenData.party)
            {
                ResponseGardenParty partyData = new ResponseGardenParty();
                partyData.hotoke_id = data.hotoke_id;
                partyData.slot_id = data.slot_id;
                partyDatas.Add(partyData);
            }
            honzonSettingView.SetData(partyDatas);
        }

        /// <summary>
        ///  家具一覧を更新
        /// </summary>
        public void UpdateShopList()
        {
            // Resets paging and scroll and destroys the previous list items. Tab 7 lists bulk sets
            // from the bulk master. Any other tab lists shop entries whose category1, as an int,
            // equals the tab number; tab 6 also adds entries with is_suggest == 1.
            int tabNo = model.selectedShopTabNo;
            model.currentShopPage = 1;
            furnitureShopView.shopListItemHolder.transform.localPosition = Vector2.zero;
            foreach (var obj in model.currentShopPrefabList)
            {
                if (obj != null)
                {
                    UnityEngine.Object.Destroy(obj);
                }
            }
            model.currentShopPrefabList.Clear();
            var furnitureDataList = new List<FurnitureData>();
            var bulkDataList = new List<FurnitureShopBulkListController.BulkData>();
            if (model.selectedShopTabNo == 7)
            {
                foreach (var master in MasterDataManager.Data.ShopFurnitureBulk)
                {
                    if (master != null)
                    {
                        var data = new FurnitureShopBulkListController.BulkData();
                        data.alias = master.@alias;
                        data.bulkId = master.goods_id;
                        data.description = master.description;
                        data.name = master.name;
                        data.released_at = master.released_at;
                        data.furnitureIdList = master.GetFurnitureIdList().ToArray();
                        bulkDataList.Add(data);
                    }
                }
                furnitureShopView.UpdateShopBulkList(bulkDataList);
            }
            else
            {
                foreach (var data in MasterDataManager.Data.ShopFurniture)
                {
                    if (data != null)
                    {
                        var furInfo = Brasatia.Furniture.GetMaster(data.furniture_id);
                        // Shop entries without a furniture master are skipped.
                        if (furInfo == null)
                        {
                            continue;
                        }
                        bool match = false;
                        if ((int)furInfo.category1 == tabNo)
                        {
                            match = true;
                        }
                        if (data.is_suggest == 1 && model.selectedShopTabNo == 6)
                        {
                            match = true;
                        }
                        if (match)
                        {
                            FurnitureData furnitureData = new FurnitureData(furInfo.furniture_id);
                            furnitureDataList.Add(furnitureData);
                        }
                    }
                }
                furnitureShopView.UpdateShopList(furnitureDataList);
            }
        }

        /// <summary>
        ///  家具一覧を更新
        /// </summary>
        public void UpdateInventoryList()
        {
            // Resets paging and scroll, destroys old items, then lists inventory entries whose
            // furnitureType, as an int, equals the selected tab.
            int tabNo = model.selectedInventoryTabNo;
            model.currentInventoryPage = 1;
            furnitureInventoryView.inventoryListItemHolder.transform.localPosition = Vector2.zero;
            foreach (var obj in model.currentInventoryPrefabList)
            {
                if (obj != null)
                {
                    UnityEngine.Object.Destroy(obj);
                }
            }
            model.currentInventoryPrefabList.Clear();
            var furnitureDataList = new List<FurnitureData>();
            foreach (var dataInfo in model.furnitureInventoryDataList)
            {
                if (dataInfo != null)
                {
                    // Until the LINDEN tutorial is cleared, only the entry with furniture id 62 is
                    // listed.
                    if(GameData.CheckClearTutorialFlag(Consts.TutorialProgress.LINDEN) == false)
                    {
                        if (dataInfo.furnitureId != 62)
                        {
                            continue;
                        }
                    }

                    if ((int)dataInfo.furnitureType == tabNo)
                    {
                        furnitureDataList.Add(dataInfo);
                    }
                }
            }
            furnitureInventoryView.UpdateFurnitureList(furnitureDataList);
        }

        /// <summary>
        /// Rebuilds the placed layout. Old furniture is removed, the own or the visited layout is
        /// read, and a default linden is added if missing. Floor and wall pieces are instantiated,
        /// their footprint cells are marked occupied and they are made draggable outside visit and
        /// screenshot modes; floor tile, wall tile and background only swap sprites. The cell
        /// counts are then recomputed and the pawns placed.
        /// </summary>
        private void LoadFurnitureLayout()
        {
            ResetCurrentFurnitureSetting();
            var veryfy = new List<LayoutData>();

            if (currentViewModeType == ViewModeType.FRIEND_VISIT)
            {
                foreach (var data in model.gardenVisitData.layout)
                {
                    LayoutData setData = new LayoutData();
                    setData = LayoutDataCastFromVisitResponse(data);
                    veryfy.Add(setData);
                }

                // A layout without the linden id gets the default linden, so the linden is placed
                // in both own and visited gardens.
                bool ready = veryfy.Find(a => a.furniture_id == LINDEN_ID) != null;

                if (ready == false)
                {
                    var linden = GetLindenLayoutData();
                    veryfy.Add(linden);
                }
            }
            else
            {
                foreach (var data in model.gardenData.layout)
                {
                    LayoutData setData = new LayoutData();
                    setData = LayoutDataCastFromResponse(data);
                    veryfy.Add(setData);
                }

                bool ready = veryfy.Find(a => a.furniture_id == LINDEN_ID) != null;

                if (ready == false)
                {
                    var linden = GetLindenLayoutData();
                    veryfy.Add(linden);
                }
            }
            if (veryfy.Count >= 1)
            {
                foreach (var data in veryfy)
                {
                    if (data != null)
                    {
                        var furnitureMaster = Brasatia.Furniture.GetMaster(data.furniture_id);
                        bool placeFurniture = false;
                        // placeFurniture is set for singleton categories and sends them to the
                        // sprite-changing branches below instead of instantiation.
                        if (furnitureMaster.IsSingletonFurniture)
                        {
                            placeFurniture = true;
                            // 床タイル/壁タイル/背景

                        }
                        // Entries the first branch does not take are dispatched on category1
                        // below.
                        if (placeFurniture == false && currentViewModeType != ViewModeType.SCREEN_SHOT)
                        {
                            var furnitureView = Brasatia.Furniture.GetInstance(data.furniture_id, null);
                            var placedItem = furnitureView.GetComponent<GardenObjectController>();
                            if (placedItem != null)
                            {
                                placedItem.SetFurnitureData(data, furnitureMaster);
                                var posFurnitureSizeData = GardenModel.GetFurnitureSizeGrid(placedItem);
                                // State 1 marks the footprint occupied in the floor or wall array
                                // and switches those cell views to the closed look.
                                SetCellMovableState(posFurnitureSizeData, placedItem.isWallFurniture, 1);
                                placedItem.SetPosition(data.position1, data.position2);
                                placedItem.SetDirection(data.facingDirection);
                                if (!placedItem.isWallFurniture)
                                {
                                    // serialTag is "furniture_" + list index + "_" + id; for
                                    // example the third floor piece with id 12 becomes
                                    // "furniture_2_12". The drag streams compare these tags to
                                    // tell the piece being edited from the others.
                                    placedItem.serialTag = "furniture_" + model.currentFurnitureList.Count.ToString() + "_" + data.furniture_id.ToString();
                                    model.currentFurnitureList.Add(furnitureView.gameObject);
                                }
                                else
                                {
                                    placedItem.serialTag = "furniture_w_" + model.currentWallFurnitureList.Count.ToString() + "_" + data.furniture_id.ToString();
                                    model.currentWallFurnitureList.Add(furnitureView.gameObject);
                                }
                                if (currentViewModeType != ViewModeType.FRIEND_VISIT && currentViewModeType != ViewModeType.SCREEN_SHOT)
                                {
                                    SubscribeAsDraggableGardenObject(placedItem);
                                }
                            }
                        }
                        else if (furnitureMaster.category1 == FurnitureCategory1.FLOOR_TILE)
                        {
                            // Singleton categories only replace the floor, wall or background
                            // sprite and store the id as current.
                            ChangeFloorImage(data.furniture_id);
                        }
                        else if (furnitureMaster.category1 == FurnitureCategory1.WALL_TILE)
                        {
                            ChangeWallImage(data.furniture_id);
                        }
                        else if (furnitureMaster.category1 == FurnitureCategory1.BACKGROUND)
                        {
                            ChangeBgImage(data.furniture_id);
                        }
                        else if (furnitureMaster.category1 == FurnitureCategory1.LINDEN)
                        {
                            // The linden reuses the scene object lindenObj instead of a new
                            // instance, and is otherwise registered and made draggable like floor
                            // furniture.
                            lindenObj.gameObject.SetActive(true);
                            var placedItem = lindenObj;
                            placedItem.SetFurnitureData(data, furnitureMaster);
                            var posFurnitureSizeData = GardenModel.GetFurnitureSizeGrid(placedItem);
                            SetCellMovableState(posFurnitureSizeData, placedItem.isWallFurniture, 1);
                            placedItem.SetPosition(data.position1, data.position2);
                            placedItem.SetDirection(data.facingDirection);
                            if (!placedItem.isWallFurniture)
                            {
                                placedItem.serialTag = "furniture_" + model.currentFurnitureList.Count.ToString() + "_" + data.furniture_id.ToString();
                                model.currentFurnitureList.Add(lindenObj.gameObject);
                            }
                            else
                            {
                                placedItem.serialTag = "furniture_w_" + model.currentWallFurnitureList.Count.ToString() + "_" + data.furniture_id.ToString();
                                model.currentWallFurnitureList.Add(lindenObj.gameObject);
                            }
                            if (currentViewModeType != ViewModeType.FRIEND_VISIT && currentViewModeType != ViewModeType.SCREEN_SHOT)
                            {
                                SubscribeAsDraggableGardenObject(placedItem);
                            }
                        }
                    }
                }
            }
            // UpdateMovableCell recomputes the free-cell counts from all placed pieces; it has to
            // run before PlaceInitialPawns because pawn spawning checks those counts.
            UpdateMovableCell();
            UpdateWallCell();
            PlaceInitialPawns();
        }

        public LayoutData GetLindenLayoutData()
        {
            // Default linden entry: id LINDEN_ID at cell (20, 29) with direction 0, a cell inside
            // the outdoor rectangle (x 12..29, y 24..33).
            LayoutData setData = new LayoutData();
            var data = new ResponseGardenLayout();   // レスポンスで返ってくるクラス
            data.direction = 0;
            data.furniture_id = LINDEN_ID; //リンデンの木
            data.position1 = 20;
            data.position2 = 29;
            setData = LayoutDataCastFromResponse(data);

            return setData;
        }

        public void PlaceFurniture(int posX, int posY, int furnitureId, Brasatia.Common.Master.FurnitureCategory1 furnitureType)
        {
            // Floor and wall furniture go to their own placement methods; any other category must
            // be a singleton category, else an ArgumentException is thrown.
            switch (furnitureType)
            {
                case Brasatia.Common.Master.FurnitureCategory1.FLOOR_FURNITURE:
                    PlaceFloorFurniture(posX, posY, furnitureId, furnitureType);
                    break;
                case Brasatia.Common.Master.FurnitureCategory1.WALL_FURNITURE:
                    PlaceWallFurniture(posX, posY, furnitureId, furnitureType);
                    break;
                default:
                    {
                        if (Brasatia.Common.Master.FurnitureMaster.IsSingletonFurnitureCategory(furnitureType))
                        {
                            PlaceSingletonFurniture(furnitureId, furnitureType);
                        }
                        else
                        {
                            throw new System.ArgumentException("PlaceFurniture: invalid furnitureType="+furnitureType);
                        }
                    }
                    break;
            }
        }

        private void PlaceFloorFurniture(int posX, int posY, int furnitureId, Brasatia.Common.Master.FurnitureCategory1 furnitureType)
        {
            // The instance is created before the check, so a rejected piece has to be destroyed
            // again below.
            var furnitureView = Brasatia.Furniture.GetInstance(furnitureId, null);
            var placedItem = furnitureView.GetComponent<GardenObjectController>();

            if (placedItem != null)
            {
                var masterFurniture = Brasatia.Furniture.GetMaster(furnitureId);
                placedItem.currentFurnitureData = masterFurniture;
                var posFurnitureSizeData = GardenModel.GetFurnitureSizeGrid(posX, posY, placedItem.currentFurnitureData, placedItem.IsReversed);

                // false when any footprint cell lies outside x 0..30 or y 0..34 or is not 0 in
                // movableCellList.
                var movableCell = CanPlaceFurniture(posFurnitureSizeData, false);

                // A new piece is accepted even on an occupied cell so it can be dragged to a free
                // one; its outline colour shows whether the current cell is valid.
                if (movableCell || isNewFurniture)
                {
                    if (isNewFurniture)
                    {
                        // isNewSettingFurniture keeps UpdateMovableCell from marking this piece's
                        // footprint occupied while it is still being placed.
                        placedItem.isNewSettingFurniture = true;
                        furnitureView.SetHighlightMode(true);
                    }
                    placedItem.SetPosition(posX, posY);
                    model.currentFurnitureList.Add(furnitureView.gameObject);
                    // The tag is built after the Add, so its index is the new list count; the
                    // first piece placed here gets index 1.
                    placedItem.serialTag = "furniture_" + model.currentFurnitureList.Count.ToString() + "_" + furnitureId.ToString();
                    var layout = new ResponseGardenLayout();   // レスポンスで返ってくるクラス
                    layout.furniture_id = furnitureId;
                    layout.direction = 0;
                    layout.position1 = posX;
                    layout.position2 = posY;

                    placedItem.SetFurnitureData(LayoutDataCastFromResponse(layout), masterFurniture);
                    // The entry is also appended to model.gardenData.layout.
                    model.gardenData.layout.Add(layout);
                    UpdateMovableCell();
                    if (currentViewModeType != ViewModeType.FRIEND_VISIT && currentViewModeType != ViewModeType.SCREEN_SHOT)
                    {
                        SubscribeAsDraggableGardenObject(placedItem);
                    }

                    if (isNewFurniture)
                    {
                        // Placement mode: background taps are blocked, the piece becomes the drag
                        // object, and the camera centres on model.setPosX/setPosY, which the
                        // inventory and shop callers also pass as posX/posY.
                        allowScreenInput = false;
                        model.currentDragObject = placedItem;
                        MoveCameraByGrid(model.setPosX, model.setPosY, currentFloorPosCellObject);
                        placedItem.ShowGrid(true);
                        placedItem.GetComponent<FurnitureView>().SetOutlineColor(IsCellMovable(posX, posY));
                        // The grid type shown depends on wall placement and on whether the
                        // furniture is an indoor piece.
                        if (placedItem.isWallFurniture)
                        {
                            viewGridType = GridType.Wall;
                        }
                        else if (placedItem.currentFurnitureData.IsIndoorFurniture)
                        {
                            viewGridType = GridType.INDOOR;
                        }
                        else
                        {
                            viewGridType = GridType.OUTDOOR;
                        }
                        StartFurnitureSetting();
                    }
                }
                else
                {
                    Object.Destroy(furnitureView);
                    // When a new piece is rejected, the drag object and the new flag are cleared
                    // so no placement mode is left half open.
                    if (isNewFurniture)
                    {
                        model.currentDragObject = null;
                        isNewFurniture = false;
                    }
                }
            }
        }

        private void PlaceWallFurniture(int posX, int posY, int furnitureId, Brasatia.Common.Master.FurnitureCategory1 furnitureType)
        {
            var furnitureView = Brasatia.Furniture.GetInstance(furnitureId, null);
            var placedItem = furnitureView.GetComponent<GardenObjectController>();
            if (placedItem != null)
            {
                var masterFurniture = Brasatia.Furniture.GetMaster(furnitureId);
                placedItem.currentFurnitureData = Brasatia.Furniture.GetMaster(furnitureId);
                var posFurnitureSizeData = GardenModel.GetFurnitureSizeGrid(posX, posY, placedItem.currentFurnitureData, placedItem.IsReversed);

                // Wall footprint check: a footprint that spans both negative and non-negative x is
                // rejected, as is any cell outside x -14..17 or y 0..3 or not 0 in
                // settableWallCellList.
                var furnitureViewCanPlace = CanPlaceFurniture(posFurnitureSizeData, true);

                if (furnitureViewCanPlace || isNewFurniture)
                {
                    placedItem.SetFurnitureData(null, masterFurniture);
                    // Wall pieces are positioned at model.setPosX/setPosY rather than at
                    // posX/posY.
                    placedItem.SetPosition(model.setPosX, model.setPosY);
                    model.currentWallFurnitureList.Add(furnitureView.gameObject);
                    placedItem.serialTag = "furniture_w_" + model.currentWallFurnitureList.Count.ToString() + "_" + furnitureId.ToString();

                    if (!isNewFurniture)
                    {
                        // An already placed wall piece marks only its anchor cell; + 14 shifts the
                        // wall x into the array index, so x = -3 becomes index 11.
                        model.settableWallCellList[posX + 14, posY] = 1;
                    }
                    else
                    {
                        placedItem.isNewSettingFurniture = true;
                        furnitureView.SetHighlightMode(true);
                    }
                    var layoutGridData = new ResponseGardenLayout();
                    layoutGridData.furniture_id = furnitureId;
                    layoutGridData.direction = 0;
                    layoutGridData.position1 = model.setPosX;
                    layoutGridData.position2 = model.setPosY;
                    placedItem.SetFurnitureData(LayoutDataCastFromResponse(layoutGridData), masterFurniture);

                    // The entry is also appended to model.gardenData.layout.
                    model.gardenData.layout.Add(layoutGridData);

                    if (currentViewModeType != ViewModeType.FRIEND_VISIT && currentViewModeType != ViewModeType.SCREEN_SHOT)
                    {
                        SubscribeAsDraggableGardenObject(placedItem);
                    }
                    if (isNewFurniture)
                    {
                        allowScreenInput = false;
                        model.currentDragObject = placedItem;
                        MoveCameraByGrid(model.setPosX, model.setPosY, currentWallPosCellObject);
                        placedItem.ShowGrid(true);
                        placedItem.GetComponent<FurnitureView>().SetOutlineColor(IsWallSettable(posX, posY));
                        // Wall placement always uses the wall grid overlay.
                        viewGridType = GridType.Wall;
                        StartFurnitureSetting();
                    }
                }
                else
                {
                    Object.Destroy(furnitureView);
                    if (isNewFurniture)
                    {
                        model.currentDragObject = null;
                        isNewFurniture = false;
                    }
                }
            }
        }

        private void PlaceSingletonFurniture(int furnitureId, Brasatia.Common.Master.FurnitureCategory1 furnitureType)
        {
            // The category and the previous id are kept so BgSettingCancelButton can restore the
            // previous image; the mode switches to BG_SETTING before the new image is applied.
            model.settingFurnitureType = furnitureType;
            currentViewModeType = ViewModeType.BG_SETTING;
            showMenuUI();

            switch (furnitureType)
            {
                case Brasatia.Common.Master.FurnitureCategory1.FLOOR_TILE:
                    model.backupBgId = model.currentFloorId;
                    ChangeFloorImage(furnitureId);
                    break;
                case Brasatia.Common.Master.FurnitureCategory1.WALL_TILE:
                    model.backupBgId = model.currentWallId;
                    ChangeWallImage(furnitureId);
                    break;
                case Brasatia.Common.Master.FurnitureCategory1.BACKGROUND:
                    model.backupBgId = model.currentBgId;
                    ChangeBgImage(furnitureId);
                    break;
            }
        }

        /// <summary>
        /// 配置されている家具のタップ可能状態を切り替える
        /// 家具編集中以外は、通常の家具はタップ可能に、家具編集中は編集中の家具以外をタップ不可に設定する。
        /// </summary>
        /// <param name="isInteractable">タップ可能な場合は<c>true</c>.</param>
        private void SetPlacedFurnituresInteractivity(bool isInteractable)
        {
            Debug.Log("SetPlacedFurnituresInteractivity=" + isInteractable);
            // Colliders are toggled on placed wall and floor objects. A disabled collider cannot
            // be hit by the raycast in the drag streams, so those objects stop reacting to
            // presses.
            model.currentWallFurnitureList.ForEach((a) =>
            {
                SetPlacedFurnituresInteractivity(a, isInteractable);
            });
            model.currentFurnitureList.ForEach((a) =>
            {
                SetPlacedFurnituresInteractivity(a, isInteractable);
            });
        }

        private void SetPlacedFurnituresInteractivity(GameObject target, bool isInteractable)
        {
            // The object being dragged keeps its collider so it can still be moved.
            if (model.currentDragObject != null && model.currentDragObject.gameObject == target)
            {
                return;
            }
            var collider = target.GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = isInteractable;
            }
        }

        /// <summary>
        /// Gives one object three streams: hitChecker fires on a mouse-down whose raycast hits this
        /// object; dragStreamWithZ then follows the pointer each held frame; dragReleaseStream on
        /// mouse-up snaps the object to a cell and ends the drag. startPosition, hitFlg, isDrag and
        /// isReversedOnDrag are captured per object and shared by the three streams.
        /// </summary>
        public void SubscribeAsDraggableGardenObject(GardenObjectController dragObj)
        {
            Vector3 startPosition = new Vector3();
            bool hitFlg = false;
            bool isDrag = false;

            bool isReversedOnDrag = false;

            var hitChecker = dragObj
                .UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonDown(0) && !UGUI.IsUGuiBlockingInput())
                .Select(_ => camera.ScreenPointToRay(Input.mousePosition))
                .Select(x =>
                {
                    RaycastHit hit;
                    bool isHit = Physics.Raycast(x.origin, x.direction, out hit, Mathf.Infinity);
                    var targetObj = dragObj;

                    // While a piece is being set, presses on any other object are treated as
                    // misses, by comparing serialTag with the current drag object.
                    if (currentViewModeType == ViewModeType.FURNITURE_SETTING || currentViewModeType == ViewModeType.BG_SETTING)
                    {
                        if (model.currentDragObject != null)
                        {
                            var controller = model.currentDragObject;
                            if (targetObj.serialTag != controller.serialTag)
                            {
                                isHit = false;
                                hitFlg = false;
                            }
                        }
                    }

                    if (isHit)
                    {
                        if (targetObj != null)
                        {
                            // startPosition is the world position of the object's cell at press
                            // time, and is the fallback on an invalid drop.
                            startPosition = targetObj.GetWorldPositionByIso(targetObj.currentPosX, targetObj.currentPosY);
                        }

                        hitFlg = true;

                        // The reversal at press time is kept; it is used when the old footprint is
                        // freed on the first drag frame.
                        isReversedOnDrag = targetObj.IsReversed;
                    }
                    return UniRx.Tuple.Create(isHit, hit);
                })
                .Where(_ => _.Item1 && _.Item2.collider.gameObject == dragObj.gameObject);

            var dragReleaseStream = dragObj
                .UpdateAsObservable()
                .Where(_ => Input.GetMouseButtonUp(0))
                .Select(_ => Input.mousePosition)
                .Select(x =>
                {
                    // Releasing resets the long-press timer, so the next press starts counting
                    // from 0.
                    model.clickCounter = 0f;
                    // Snapping applies in the placement modes or during a pawn pinch, and only to
                    // the object that was hit and is the current drag object.
                    if (currentViewModeType == ViewModeType.FURNITURE_SETTING || currentViewModeType == ViewModeType.LINDEN_SETTING || currentViewModeType == ViewModeType.BG_SETTING || isPawnPinch == true)
                    {
                        if (model.currentDragObject != null && hitFlg)
                        {
                            var targetObj = dragObj;
                            var controller = model.currentDragObject;
                            if (targetObj.serialTag == controller.serialTag && hitFlg)
                            {
                                Vector3 iso = new Vector3();
                                Vector3 resetPos = new Vector3();
                                bool canPlaceFurniture = false;
                                FurnitureView currentDragObject = targetObj.GetComponent<FurnitureView>();
                                if (targetObj.isWallFurniture)
                                {
                                    if (targetObj.currentPosX < 0f)
                                    {
                                        iso = WorldToWallGrid(dragObj.transform.localPosition.x, dragObj.transform.localPosition.y);
                                    }
                                    else
                                    {
                                        iso = WorldToWallGrid(dragObj.transform.localPosition.x, dragObj.transform.localPosition.y);
                                    }
                                    resetPos = WorldToWallGrid(startPosition.x, startPosition.y);

                                    // A valid drop cell is used; otherwise the object is put back
                                    // on the cell it had when pressed.
                                    if (IsWallSettable((int)iso.x, (int)iso.y))
                                    {
                                        canPlaceFurniture = true;
                                    }
                                }
                                else
                                {
                                    iso = WorldToFloorGrid(dragObj.transform.localPosition.x, dragObj.transform.localPosition.y);
                                    resetPos = WorldToFloorGrid(startPosition.x, startPosition.y);
                                    if (IsCellMovable((int)iso.x, (int)iso.y))
                                    {
                                        canPlaceFurniture = true;
                                    }
                                }
                                if (canPlaceFurniture)
                                {
                                    model.setPosX = (int)iso.x;
                                    model.setPosY = (int)iso.y;
                                }
                                else
                                {
                                    model.setPosX = (int)resetPos.x;
                                    model.setPosY = (int)resetPos.y;
                                }

                                UpdateCurrentPosCell();

                                //家具を空中に置くのを防ぐ処理
                                if (targetObj)
                                {
                                    // Furniture just snaps. A pawn also leaves pinch mode, gets a
                                    // new next cell, turns other colliders back on and hides its
                                    // marker and the grid.
                                    if (targetObj.currentObjectType == GardenObjectController.ObjectType.FURNITURE)
                                    {
                                        targetObj.SetPosition(model.setPosX, model.setPosY);
                                    }
                                    else if (targetObj.currentObjectType == GardenObjectController.ObjectType.PAWN)
                                    {
                                        targetObj.SetPosition(model.setPosX, model.setPosY);
                                        targetObj.FinishPinchMove();
                                        CommandPawnToMoveNextCell(model.setPosX, model.setPosY, targetObj);
                                        SetPlacedFurnituresInteractivity(true);
                                        pawnPinchCell.gameObject.SetActive(false);
                                        HideGrid();
                                        isPawnPinch = false;
                                    }
                                    // The outline colour shows whether the snapped cell is a valid
                                    // place.
                                    if (currentDragObject != null)
                                    {
                                        if (targetObj.isWallFurniture)
                                        {
                                            currentDragObject.SetOutlineColor(IsWallSettable(model.setPosX, model.setPosY));
                                        }
                                        else
                                        {
                                            currentDragObject.SetOutlineColor(IsCellMovable(model.setPosX, model.setPosY));
                                        }
                                    }
                                }
                                // The camera follows dropped furniture but not dropped pawns.
                                if (targetObj.currentObjectType != GardenObjectController.ObjectType.PAWN)
                                {
                                    MoveCameraByGrid(controller.currentPosX, controller.currentPosY,
                                                     targetObj.isWallFurniture ? currentWallPosCellObject : currentFloorPosCellObject);
                                }
                                UpdateFurnitureSettingConfirmButton();
                                isDrag = false;
                                // A dropped pawn ends its edit at once; a furniture piece stays
                                // the drag object until confirm or cancel.
                                if (targetObj.currentObjectType == GardenObjectController.ObjectType.PAWN)
                                {
                                    dropBgObj.gameObject.SetActive(false);
                                    allowScreenInput = true;
                                    model.currentDragObject = null;
                                }
                            }
                        }
                    }
                    // Short taps: the drag stream sets isTap and this branch clears it. Pawns and
                    // the linden react outside the placement modes and outside visits; the
                    // linden's balloon and counter are created on the first tap or after they were
                    // destroyed.
                    if (isPawnPinch == false)
                    {
                        var targetObj = dragObj;
                        if (targetObj.currentObjectType == GardenObjectController.ObjectType.PAWN || targetObj.IsLindenObj)
                        {
                            if (currentViewModeType != ViewModeType.FURNITURE_SETTING && currentViewModeType != ViewModeType.LINDEN_SETTING && currentViewModeType != ViewModeType.FRIEND_VISIT && targetObj.isTap)
                            {
                                targetObj.isTap = false;
                                if (targetObj.IsLindenObj)
                                {
                                    if (targetObj.messageBaloonObj == null)
                                    {
                                        InitLindenMessageBaloon(targetObj.gameObject);
                                    }
                                    if (targetObj.lindenCounterObj == null)
                                    {
                                        InitLindenCounter(targetObj.gameObject);
                                    }
                                }
                                targetObj.OnTap();
                            }
                        }
                    }

                    // The emitted value is only a release signal for TakeUntil.
                    return new Vector3(0f, 0f, 0f);
                });

            // Runs between a hit and the next release and repeats until the object is destroyed.
            // Each held frame, the pointer is raycast onto the DropBg layer and the object's own z
            // is kept.
            var dragStreamWithZ = dragObj.UpdateAsObservable()
                .SkipUntil(hitChecker)
                .TakeUntil(dragReleaseStream)
                .RepeatUntilDestroy(dragObj)
                .Where(_ => Input.GetMouseButton(0) && !UGUI.IsUGuiBlockingInput())
                .Select(_ => Input.mousePosition)
                .Select(x =>
                {
                    RaycastHit hit;
                    Physics.Raycast(camera.ScreenPointToRay(x), out hit, 1 << LayerMask.NameToLayer("DropBg"));
                    // A raycast that hits nothing leaves hit.point at the zero vector, which the x
                    // and y check in the subscriber skips.
                    return hit.point;
                })
                .Select(x => new Vector3(x.x, x.y, dragObj.transform.position.z));

            dragStreamWithZ.Subscribe(x =>
            {
                // Nothing can be dragged in screenshot mode.
                if (currentViewModeType == ViewModeType.SCREEN_SHOT)
                {
                    return;
                }

                bool isPawn = false;
                var targetObj = dragObj;
                if (targetObj != null)
                {
                    if (targetObj.currentObjectType == GardenObjectController.ObjectType.PAWN)
                    {
                        isPawn = true;
                    }
                    // Long-press timer: clickCounter adds Time.deltaTime each held frame, so at 60
                    // fps about 30 frames reach 0.5 s. Past that the press is no longer a tap: a
                    // pawn starts pinch mode, and furniture outside the placement modes starts
                    // linden or furniture setting.
                    if (isPawnPinch == false || currentViewModeType != ViewModeType.FURNITURE_SETTING)
                    {
                        model.clickCounter += 1f * Time.deltaTime;
                        if (isPawnPinch == false)
                        {
                            targetObj.isTap = true;
                        }
                        if (model.clickCounter >= .5)
                        {
                            targetObj.isTap = false;

                            if (targetObj.currentObjectType == GardenObjectController.ObjectType.PAWN)
                            {
                                pawnPinchCell.gameObject.SetActive(true);
                                ShowGrid(GridType.Pawn);
                                isPawnPinch = true;
                            }
                            if (targetObj.currentObjectType == GardenObjectController.ObjectType.FURNITURE &&
                                    currentViewModeType != ViewModeType.FURNITURE_SETTING &&
                                    currentViewModeType != ViewModeType.LINDEN_SETTING
                                )
                            {
                                if (targetObj.currentFurnitureData.category1 == FurnitureCategory1.LINDEN)
                                {
                                    // The linden cannot be moved in a visited garden; in the own
                                    // garden it uses the outdoor grid.
                                    if (currentViewModeType != ViewModeType.FRIEND_VISIT)
                                    {
                                        targetObj.ShowGrid(true);
                                        viewGridType = GridType.OUTDOOR;
                                        StartLindenSetting();
                                    }
                                }
                                //前はFurnitureCategory1.LINDENを判定に入れてたけど
                                //Linden完成時に下の処理に行くときはLindenが普通の家具のように扱われる。
                                else
                                {
                                    targetObj.ShowGrid(true);
                                    if (targetObj.isWallFurniture)
                                    {
                                        viewGridType = GridType.Wall;
                                    }
                                    else if (targetObj.currentFurnitureData.IsIndoorFurniture)
                                    {
                                        viewGridType = GridType.INDOOR;
                                    }
                                    else
                                    {
                                        viewGridType = GridType.OUTDOOR;
                                    }
                                    StartFurnitureSetting();
                                }
                            }
                        }
                    }

                    // Objects only follow the pointer in the placement modes or during a pinch; a
                    // pawn that is not pinched returns here and stays put.
                    if (currentViewModeType == ViewModeType.FURNITURE_SETTING || currentViewModeType == ViewModeType.LINDEN_SETTING || isPawnPinch == true)
                    {
                        if (isPawn && isPawnPinch == false)
                        {
                            return;
                        }

                        // DropBg is shown so later raycasts have a surface to hit, and background
                        // taps are blocked during the drag.
                        dropBgObj.gameObject.SetActive(true);
                        allowScreenInput = false;

                        if (x.x != 0 && x.y != 0)
                        {
                            dragObj.transform.localPosition = x;
                            // On the first moving frame the object becomes the drag object and
                            // other colliders are turned off. A pawn starts its pinch move. A
                            // furniture piece is highlighted, and if it was already placed its old
                            // footprint is set back to free (state 0), so validity checks do not
                            // collide with the piece itself.
                            if (!isDrag)
                            {
                                isDrag = true;
                                model.currentDragObject = dragObj;
                                SetPlacedFurnituresInteractivity(false);
                                if (targetObj != null)
                                {
                                    if (targetObj.currentObjectType == GardenObjectController.ObjectType.PAWN)
                                    {
                                        targetObj.StartPinchMove();
                                    }
                                    if (targetObj.currentObjectType == GardenObjectController.ObjectType.FURNITURE)
                                    {
                                        FurnitureView currentDragObject = model.currentDragObject.GetComponent<FurnitureView>();
                                        currentDragObject.SetHighlightMode(true);

                                        if (!isNewFurniture)
                                        {
                                            var posFurnitureSizeData = GardenModel.GetFurnitureSizeGrid(targetObj.currentPosX, targetObj.currentPosY, targetObj.currentFurnitureData, isReversedOnDrag);
                                            SetCellMovableState(posFurnitureSizeData, targetObj.isWallFurniture, 0);
                                        }

                                    }
                                }
                            }

                            var p = targetObj.isWallFurniture ? WorldToWallGrid(x.x, x.y) : WorldToFloorGrid(x.x, x.y);

                            if (targetObj.isWallFurniture)
                            {
                                // A wall piece faces left or right depending on its wall side:
                                // off-grid it compares world x with a fixed threshold, on-grid a
                                // negative grid x means the left side.
                                var fromLeft = p.x == -1 && p.y == -1 ? x.x < 1.375f : p.x < 0;

                                targetObj.SetDirection(fromLeft ? FacingDirection.LEFT : FacingDirection.RIGHT);
                            }

                            if (targetObj.isWallFurniture)
                            {
                                targetObj.GetComponent<FurnitureView>().SetOutlineColor(IsWallSettable((int)p.x, (int)p.y));
                            }
                            else
                            {
                                if (targetObj.currentObjectType == GardenObjectController.ObjectType.FURNITURE)
                                {
                                    targetObj.GetComponent<FurnitureView>().SetOutlineColor(IsCellMovable((int)p.x, (int)p.y));
                                }
                            }
                            // The pinch marker follows the floor cell under the pawn and is hidden
                            // over cells that are not movable.
                            if (pawnPinchCell.gameObject.activeSelf)
                            {
                                //判定処理はwallはisでやってるからfloorのみで判定する。
                                var isoPawn = WorldToFloorGrid(dragObj.transform.localPosition.x, dragObj.transform.localPosition.y);
                                bool isCell = IsCellMovable((int)isoPawn.x, (int)isoPawn.y);
                                if (isCell)
                                {
                                    pawnPinchCell.SetPosition((int)isoPawn.x, (int)isoPawn.y);
                                }
                                pawnPinchCell.gameObject.SetActive(isCell);
                            }

                            // model.setPosX/setPosY track the cell under the pointer each frame;
                            // off-grid this is (-1,-1).
                            model.setPosX = (int)p.x;
                            model.setPosY = (int)p.y;
                            UpdateCurrentPosCell();
                        }
                        else
                        {
                            isDrag = false;
                        }
                    }
                }
            });
        }

        private void ResetCurrentPawnSetting()
        {
            // Destroys the wandering pawns and empties both the pawn list and the matching id list
            // that CheckInGarden reads.
            foreach (var obj in model.currentPawnList)
            {
                if (obj != null)
                {
                    UnityEngine.Object.Destroy(obj);
                }
            }
            model.currentHotokeList.Clear();
            model.currentPawnList.Clear();
        }

        private void ResetBaloonMessageObject()
        {
            // Destroys pawn balloons and linden balloons and counters alike, since all are kept in
            // this list. Unity's == reports a destroyed object as null, which is why the tap
            // branch recreates the linden's balloon and counter.
            if (model.currentMessageBaloonList != null)
            {
                foreach (var baloon in model.currentMessageBaloonList)
                {
                    UnityEngine.Object.Destroy(baloon);
                }
                model.currentMessageBaloonList.Clear();
            }
            else
            {
                model.currentMessageBaloonList = new List<GameObject>();
            }
        }

        private void ResetRecoveringPawnList()
        {
            // Destroys the bath pawns and frees the four slot ids; recoveringHotokeDataList must
            // hold at least 4 entries.
            for (int i = 0; i < model.recoveringPawnList.Length; i++)
            {
                UnityEngine.Object.Destroy(model.recoveringPawnList[i]);
                model.recoveringPawnList[i] = null;
            }
            for (int i = 0; i < 4; i++)
            {
                model.recoveringHotokeDataList[i] = 0;
            }
        }

        private void UpdateReserveRecoveryData()
        {
            // The reserve holds the ids of tainted hotoke in random order.
            model.reserveRecoverHotokeDataList =
                SingletonObject<GameData>.Instance.hotoke.Where(GardenExtension.HasTaint).Select(a => a.hotoke_id)
                    .ToList().Shuffle();
            // Two tainted entries are held back; when two or fewer are tainted, the bath is filled
            // from other hotoke instead.
            int reserveRecoverHotokeDataCount = model.reserveRecoverHotokeDataList.Count - 2;
            if (reserveRecoverHotokeDataCount <= 0)
            {
                //予備の穢れ持ち本尊がいない。
                var reserveRecoverHotokeDataList = new List<int>();
                int hotokeIdsCount = SingletonObject<GameData>.Instance.hotoke.Count;
                // More than 6 owned hotoke are needed for this fallback, which takes every id not
                // on duty and not wandering; with 6 or fewer the fallback list stays empty and no
                // bath pawn is added.
                if (hotokeIdsCount > 6)
                {
                    var allHotokeIds =
                        SingletonObject<GameData>.Instance.hotoke.Select(each => each.hotoke_id)
                            .ToList();
                    var dutyHotokeIds = model.currentDutyHotokeList;
                    var reserveHotokeIds = model.currentHotokeList;
                    var assignedHotokeIds = new List<int>();
                    assignedHotokeIds.AddRange(dutyHotokeIds);
                    assignedHotokeIds.AddRange(reserveHotokeIds);
                    reserveRecoverHotokeDataList = allHotokeIds.Except(assignedHotokeIds).ToList();
                }
                reserveRecoverHotokeDataList.Shuffle();

                // At most four are seated; for example 9 candidates seat the first 4.
                for (int i = 0; i < BATH_PAWN_MAX && i < reserveRecoverHotokeDataList.Count; i++)
                {
                    int recoveringHotokeData = reserveRecoverHotokeDataList[i];
                    SetPawnInBath(recoveringHotokeData);
                }
            }
            else
            {
                // The count is capped at the four slots: 7 tainted give 5, capped to 4; 3 tainted
                // give 1.
                reserveRecoverHotokeDataCount = reserveRecoverHotokeDataCount > BATH_PAWN_MAX
                                     ? BATH_PAWN_MAX
                                     : reserveRecoverHotokeDataCount;

                for (int i = 0; i < reserveRecoverHotokeDataCount
                         && i < model.reserveRecoverHotokeDataList.Count; i++)
                {
                    int recoveringHotokeData = model.reserveRecoverHotokeDataList[i];
                    SetPawnInBath(recoveringHotokeData);
                }
            }
        }

        private void PlaceInitialPawns()
        {
            // Every pawn group is cleared first, so calling this again never duplicates pawns.
            ResetRecoveringPawnList();
            ResetBaloonMessageObject();
            ResetCurrentPawnSetting();
            ResetCurrentDutyPawn();
            if (currentViewModeType == ViewModeType.GARDEN_TOP)
            {
                // Duty hotoke are determined first, so the checks below keep them out of the
                // wandering group.
                SetCurrentDutyHotokeByData();

                if (model.gardenData != null)
                    if (model.gardenData.party != null)
                    {
                        foreach (var data in model.gardenData.party)
                        {
                            if (data == null || data.hotoke_id == 0)
                                continue;
                            var hotokeData = GetHotokeDataById(data.hotoke_id);
                            if (hotokeData == null)
                                continue;

                            var isTaint = hotokeData.HasTaint();
                            var isDutyHotoke = CheckDuty(hotokeData.hotoke_id);
                            // Party members wander when they are neither tainted nor on duty.
                            if (isTaint == false && isDutyHotoke == false)
                            {
                                CreatePawnAtRandomCoord(hotokeData.hotoke_id);
                            }
                        }

                        //変更：仏務終わり以外は、常に6人を表示する
                        if (model.currentPawnList.Count < 6)
                        {
                            List<int> hotokeDatas = new List<int>();

                            //余っている本尊をいれる。（どうせDBアクセス毎にもどる
                            foreach (var eachData in SingletonObject<GameData>.Instance.hotoke)
                            {
                                if (eachData == null)
                                    continue;

                                var isInGarden = CheckInGarden(eachData.hotoke_id);
                                if (isInGarden)
                                    continue;

                                var isTaint = eachData.HasTaint();
                                var party = CheckParty(eachData.hotoke_id);

                                if (isTaint == false && party == false)
                                {
                                    hotokeDatas.Add(eachData.hotoke_id);

                                    // Stops once wandering pawns plus picked ids reach 2 + 4 = 6.
                                    // Example: 3 wandering party pawns allow 3 more.
                                    if ((MUST_VIEW_PAWN_COUNT + BATH_PAWN_MAX) <= model.currentPawnList.Count + hotokeDatas.Count)
                                    {
                                        break;
                                    }
                                }
                            }

                            // 常に穢れた本尊が２人以上表示されるようする。
                            bool checkFinishAt = false;
                            if (!string.IsNullOrEmpty(model.gardenData.duty.finish_at))
                            {
                                // finish_at is parsed by DateTime.Parse and compared with local
                                // time; with no finish time the duty counts as finished.
                                var finishAt = DateTime.Parse(model.gardenData.duty.finish_at);
                                var currentTime = DateTime.Now;
                                checkFinishAt = currentTime >= finishAt;
                            }
                            else
                            {
                                checkFinishAt = true;
                            }

                            var currentCount = model.currentPawnList.Count + hotokeDatas.Count;
                            // Tainted hotoke are only added when the duty is over and fewer than 2
                            // pawns would wander.
                            if (checkFinishAt && currentCount < MUST_VIEW_PAWN_COUNT)
                            {
                                foreach (var eachData in SingletonObject<GameData>.Instance.hotoke)
                                {
                                    if (eachData == null)
                                        continue;

                                    var isInGarden = CheckInGarden(eachData.hotoke_id);
                                    if (isInGarden)
                                        continue;

                                    var isTaint = eachData.HasTaint();

                                    if (isTaint)
                                    {
                                        hotokeDatas.Add(eachData.hotoke_id);

                                        if (MUST_VIEW_PAWN_COUNT <= model.currentPawnList.Count + hotokeDatas.Count)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                            if (hotokeDatas.Count >= 1)
                            {
                                foreach (var data in hotokeDatas)
                                {
                                    // Each picked id goes through CreatePawnAtRandomCoord, which
                                    // skips any id already in the garden.
                                    if (data != 0)
                                    {
                                        CreatePawnAtRandomCoord(data);
                                    }
                                }
                            }
                        }
                    }
                // The bath is filled last, and CheckInGarden keeps it from reusing a wandering or
                // duty hotoke.
                UpdateReserveRecoveryData();
            }
            else if (currentViewModeType == ViewModeType.FRIEND_VISIT)
            {
                // In a visited garden only the friend's party wanders, with no duty or bath pawns.
                foreach (var data in model.gardenVisitData.party)
                {
                    if (data != null && data.hotoke_id != 0)
                    {
                        CreatePawnAtRandomCoord(data.hotoke_id);
                    }
                }
                gardenVisitUIObj.SetFriendGardenData(model.gardenVisitData, hotokeIconList);
                model.currentDutyHotokeList.Clear();
                // The visit UI is shown once the friend's pawns exist.
                showMenuUI();
            }
        }

        public void UpdatePawns()
        {
            // Rebuilds pawns like PlaceInitialPawns but without filtering by taint or duty.
            ResetRecoveringPawnList();
            ResetBaloonMessageObject();
            ResetCurrentPawnSetting();
            ResetCurrentDutyPawn();
            {
                SetCurrentDutyHotokeByData();
                // Duty and bath pawns are placed before the party; CreatePawnAtRandomCoord then
                // skips those ids, so nobody appears twice.
                UpdateReserveRecoveryData();
                if (model.gardenData != null)
                    if (model.gardenData.party != null)
                    {
                        foreach (var data in model.gardenData.party)
                        {
                            if (data == null || data.hotoke_id == 0)
                                continue;
                            var hotokeData = GetHotokeDataById(data.hotoke_id);
                            if (hotokeData != null)
                            {
                                CreatePawnAtRandomCoord(hotokeData.hotoke_id);
                            }
                        }

                        // Non-party hotoke are added until exactly 6 wander; a skipped id does not
                        // raise the count.
                        if (model.currentPawnList.Count < 6)
                        {
                            var list =
                                SingletonObject<GameData>.Instance.hotoke.FindAll(
                                    a => CheckParty(a.hotoke_id) == false);

                            foreach (var data in list)
                            {
                                if (data == null)
                                {
                                    continue;
                                }
                                CreatePawnAtRandomCoord(data.hotoke_id);

                                if (model.currentPawnList.Count == 6)
                                {
                                    break;
                                }
                            }
                        }
                    }
            }
        }

        public void ResetCurrentDutyPawn()
        {
            // The objects are destroyed but the list keeps its entries; SetCurrentDutyHotokeByData
            // clears it in its not-finished branch.
            if (model.currentDutyPawnList.Count >= 1)
            {
                foreach (var obj in model.currentDutyPawnList)
                {
                    if (obj != null)
                    {
                        UnityEngine.Object.Destroy(obj);
                    }
                }
            }
        }

        /// <summary>
        /// サーバから戻った当番情報を現在仏務につく本尊
        /// を割り出してモデルを変更する。
        /// 本尊編集画面から戻った時も呼ばれてる
        /// </summary>
        public void SetCurrentDutyHotokeByData()
        {
            //最終業務終了日時が空文字だったら、今当番中かどうか判定もできないから実施しない。
            if (model.gardenData.duty.finish_at.Length == 0)
            {
                return;
            }
            // An empty finish_at returns early above, and finish_at itself must not be null. A
            // past finish time starts the duty end; otherwise the duty ids are rebuilt from all
            // hotoke listed in the duty members and not yet in the garden, and up to two duty
            // pawns are spawned.
            DateTime finishAt = DateTime.Parse(model.gardenData.duty.finish_at);
            DateTime currentTime = DateTime.Now;
            bool isFinish = (currentTime >= finishAt);

            if (isFinish == true)
            {
                StartCoroutine(StartDutyEnd());
            }
            else
            {
                model.currentDutyHotokeList.Clear();
                model.currentDutyPawnList.Clear();
                foreach (var eachData in SingletonObject<GameData>.Instance.hotoke)
                {
                    if (eachData == null)
                        continue;
                    var isInGarden = CheckInGarden(eachData.hotoke_id);
                    if (isInGarden)
                        continue;
                    var isDutyHotoke = CheckDuty(eachData.hotoke_id);
                    if (isDutyHotoke==false)
                    {
                        continue;
                    }
                    model.currentDutyHotokeList.Add(eachData.hotoke_id);
                }

                UpdateCurrentDutyPawn();
            }
        }

        public IEnumerator StartDutyEnd()
        {
            //レベルアップ等のポップアップを表示中は、待つ。
            yield return new WaitUntil(() =>
            {
                // Waits until the popup-closed flag is true, then sets it back to false so the
                // next duty end waits again.
                var isOpen = true;
                return gardenAPIManager.isFriendCoinPopupClose == isOpen;
            });
            gardenAPIManager.isFriendCoinPopupClose = false;

            //終了リクエスト再送：サーバから返却された仏務終了日時を超えている場合
            SceneSystemManager.SetInputBlocking(false);
            gardenAPIManager.SendDutyFinishRequest();
        }

        public List<GameObject> UpdateCurrentDutyPawn()
        {
            // null means nothing was added: either no duty ids are left or two duty pawns already
            // exist.
            if (model.currentDutyHotokeList.Count == 0)
            {
                return null;
            }
            if (model.currentDutyPawnList.Count >= DUTY_PAWN_MAX)
            {
                return null;
            }
            var addDutyPawnList = new List<GameObject>();
            // Only the missing number of pawns is added; with one duty pawn left, one is added.
            int count = DUTY_PAWN_MAX - model.currentDutyPawnList.Count;
            int pawnType = 0;
            float intervalTotalSeconds = 0f;
            GameObject setObj = null;
            var randomPawnList = model.GetRundomDutyHotokeIds(count);
            foreach (var hotokeId in randomPawnList)
            {
                if (hotokeId > 0)
                {
                    pawnType = GetDutyType(hotokeId);
                    // Delays accumulate, so pawns start one after another; for example draws of 15
                    // and 22 seconds start the first after 15 s and the second after 37 s.
                    intervalTotalSeconds += UnityEngine.Random.Range(10.0f, 30.0f);
                    // Duty type 1 walks the cooking route, 2 the farm route and 3 the cleaning
                    // route.
                    switch (pawnType)
                    {
                        case 1:
                            setObj = SetPawnMove(hotokeId, PawnMoveType.DUTY_COOKING, intervalTotalSeconds);
                            break;
                        case 2:
                            setObj = SetPawnMove(hotokeId, PawnMoveType.DUTY_FARM, intervalTotalSeconds);
                            break;
                        case 3:
                            setObj = SetPawnMove(hotokeId, PawnMoveType.DUTY_CLEAN, intervalTotalSeconds);
                            break;
                    }
                    addDutyPawnList.Add(setObj);
                }
            }
            return addDutyPawnList;
        }

        /// <summary>
        /// 引数の本尊IDから本尊のデータを返す。
        /// </summary>
        /// <param name="hotokeId">Hotoke identifier.</param>
        public UserHotoke GetHotokeDataById(int hotokeId)
        {
            // Single throws unless exactly one owned hotoke has this id; callers pass ids taken
            // from the party or from game data.
            return SingletonObject<GameData>.Instance.hotoke.Single(a => a.hotoke_id == hotokeId);
        }

        /// <summary>
        /// 当番中に入っているか判定する
        /// </summary>
        public bool CheckDuty(int hotokeId)
        {
            // With no finish time nobody counts as on duty; otherwise true if any duty member's
            // slot holds the id.
            if (string.IsNullOrEmpty(model.gardenData.duty.finish_at) == true)
            {
                return false;
            }
            foreach (var data in model.gardenData.duty.member)
            {
                if (data.slot.Any(a => a.hotoke_id == hotokeId))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// パーティ（本尊）に入っているか判定する
        /// </summary>
        public bool CheckParty(int hotokeId)
        {
            // false when garden data or the party is missing.
            bool result = false;
            if ((model.gardenData != null) && (model.gardenData.party != null))
                if (model.gardenData.party != null)
                {
                    foreach (var data in model.gardenData.party)
                    {
                        if (data != null && data.hotoke_id == hotokeId)
                        {
                            result = true;
                            break;
                        }
                    }
                }
            return result;
        }

        private void SetWallCellView(int posX, int posY, int settableType = 0)
        {
            var cellSize = new Vector3(0f, 0f, 0f);
            var listItem = GameObject.Instantiate(currentWallPosCellObject);
            // The grid x is the loop index minus 14, so index 0 with y 2 gives the name
            // "wallCellx-14y2"; SetCellMovableState finds wall cells by this name.
            listItem.name = "wallCellx" + (posX + MIN_WALL_COUNT_X).ToString() + "y" + posY.ToString();
            var cellScript = listItem;
            if (cellScript != null)
            {
                cellScript.SetFurnitureData(null, null);
                cellScript.currentPosX = posX + MIN_WALL_COUNT_X;
                cellScript.currentPosY = posY;
                cellSize = cellScript.GetWorldPositionByIso(posX + MIN_WALL_COUNT_X, posY);
                // Cell views are placed at the iso position of their cell plus the wall marker
                // offset, at z -1.
                listItem.transform.localPosition = new Vector3(cellSize.x, cellSize.y + currentWallPosCellMarginY, -1.0f);

                listItem.transform.Find("CurrentWallPosCell").gameObject.SetActive(false);

                // Type 0 shows the settable look and type 1 the blocked look; the default is
                // settable.
                switch (settableType)
                {
                    case 0:
                        listItem.transform.Find("SettableCell").gameObject.SetActive(true);
                        break;
                    case 1:
                        listItem.transform.Find("UnSettableCell").gameObject.SetActive(true);
                        break;
                }
                model.settableWallCellViewList.Add(listItem.gameObject);
                listItem.transform.parent = settableWallCellViewObject.transform;
            }
        }

        private void CreateMovableCells(int posX, int posY, int movableType, int cellType)
        {
            var cellSize = new Vector3(0f, 0f, 0f);
            var listItem = GameObject.Instantiate(currentFloorPosCellObject);
            // The name "movableCellx{x}y{y}" is what SetCellMovableState looks up; blocked cells
            // get no view, so they cannot be found by name.
            listItem.name = "movableCellx" + posX.ToString() + "y" + posY.ToString();
            var cellScript = listItem;
            if (cellScript != null)
            {
                cellScript.SetFurnitureData(null, null);
                cellScript.currentPosX = posX;
                cellScript.currentPosY = posY;
                cellSize = cellScript.GetWorldPositionByIso(posX, posY);
                listItem.transform.localPosition = new Vector3(cellSize.x, cellSize.y + currentPosCellMarginY, -1.0f);

                listItem.transform.Find("CurrentFloorPosCell").gameObject.SetActive(false);

                switch (movableType)
                {
                    case 0:
                        listItem.transform.Find("MovableCell").gameObject.SetActive(true);
                        break;
                    case 1:
                        listItem.transform.Find("ClosedCell").gameObject.SetActive(true);
                        break;
                }
                model.movableCellViewList.Add(listItem.gameObject);
                listItem.transform.parent = movableCellViewObject.transform;
                var cell = new CellData();
                cell.obj = listItem.gameObject;
                // InitializeMovableCell passes movableType 0 in both calls, so flag is true for
                // every cell it creates; InitCellList later restores the cell's look from this
                // flag.
                cell.flag = movableType == 0;
                // cellType 0 files the cell under indoor and 1 under outdoor; ShowGrid and
                // InitCellList work on these two lists.
                if (cellType == 0)
                {
                    model.inDoorCellViewList.Add(cell);
                }
                else
                {
                    model.outDoorCellViewList.Add(cell);
                }
            }
        }

        /// <summary>
        /// 指定の壁画像に画像を切り替える
        /// </summary>
        /// <param name="wallId">設定する壁</param>
        private void ChangeWallImage(int wallId)
        {
            // The id is stored so that SetFurnitureInventoryByData can count this wall tile as
            // placed and PlaceSingletonFurniture can back it up.
            model.currentWallId = wallId;
            var sr = wallSpriteObj.GetComponent<SpriteRenderer>();
            sr.sprite = Brasatia.Furniture.GetSprite(wallId, false);
        }

        /// <summary>
        /// 指定の床画像に画像を切り替える
        /// </summary>
        /// <param name="floorId">指定の床画像を取得</param>
        private void ChangeFloorImage(int floorId)
        {
            // The floor tile id is stored for the same inventory and backup uses.
            model.currentFloorId = floorId;
            var sr = floorSpriteObj.GetComponent<SpriteRenderer>();
            sr.sprite = Brasatia.Furniture.GetSprite(floorId, false);
        }

        /// <summary>
        /// 指定の背景に画像を切り替える
        /// </summary>
        /// <param name="bgId">設定する背景</param>
        private void ChangeBgImage(int bgId)
        {
            // The background id is stored for the same inventory and backup uses.
            model.currentBgId = bgId;
            var sr = bgSpriteObj.GetComponent<SpriteRenderer>();
            sr.sprite = Brasatia.Furniture.GetSprite(bgId, false);
        }

        public void UpdateCurrentPosCell()
        {
            // Both the floor and the wall marker are moved to model.setPosX/setPosY, each with its
            // own vertical offset, at z -1.
            var cellSize = new Vector3(0f, 0f, 0f);
            var cellScript = currentFloorPosCellObject;
            if (cellScript != null)
            {
                cellSize = cellScript.GetWorldPositionByIso(model.setPosX, model.setPosY);
                currentFloorPosCellObject.transform.localPosition = new Vector3(cellSize.x, cellSize.y + currentPosCellMarginY, -1.0f);
            }
            var cellSizeWall = new Vector3(0f, 0f, 0f);
            var cellScriptWall = currentWallPosCellObject;
            if (cellScriptWall != null)
            {
                cellSizeWall = cellScriptWall.GetWorldPositionByIso(model.setPosX, model.setPosY);
                currentWallPosCellObject.transform.localPosition = new Vector3(cellSizeWall.x, cellSizeWall.y + currentWallPosCellMarginY, -1.0f);
            }
        }

        private void TranslateQuater(Transform t, Vector3 v)
        {
            // Adds the isometric offset of v to the transform's local position.
            t.localPosition += GetQuaterPosition(v);
        }

        private Vector3 GetQuaterPosition(Vector3 v)
        {
            return GetQuaterPosition(v.x, v.y);
        }

        private Vector3 GetQuaterPosition(float x, float y, float z = 0f)
        {
            // Isometric mapping: x' = x - y, y' = (x + y + z) / 2, depth = (x + y) / 10. Example:
            // (2, 1) gives (1, 1.5, 0.3).
            return new Vector3(x - y, (x + y + z) * .5f, (x + y) / 10);
        }

        /// <summary>
        /// 当番指定の本尊IDから当番を返す
        /// 1:料理、2:畑、3:掃除
        /// </summary>
        public int GetDutyType(int hotokeId)
        {
            // Returns the type of the first duty member whose slot holds the id, or 0 when no
            // member has it.
            if (model.gardenData.duty != null && model.gardenData.duty.member != null)
                if (model.gardenData.duty != null && model.gardenData.duty.member != null)
                    foreach (var data in model.gardenData.duty.member.Where(a => a.slot != null))
                    {
                        var result = data.slot.FirstOrDefault(a => a.hotoke_id == hotokeId);
                        if (result != null)
                        {
                            return data.type;
                        }
                    }
            return 0;
        }

        //posYからどの画面のエリア（室内or屋外）かを判定して
        //移動できるセル数を計算するのに使う。
        public void CalcMovableCellCount(int posY, int width, int height, int calcType)
        {
            // Cells with y up to 23 count as indoor and y from 24 as outdoor. calcType 1 adds
            // width × height and any other value subtracts it; for example a 2 by 3 piece at y 10
            // with calcType 2 removes 6 from the indoor count.
            var totalRangeC = width * height;

            if (posY <= 23)
            {
                if (calcType == 1)
                {
                    model.movableCellCountInDoor += totalRangeC;
                }
                else
                {
                    model.movableCellCountInDoor += -totalRangeC;
                }
            }
            else if (posY >= PAWN_OUTDOORS_COUNT_MIN_Y)
            {
                if (calcType == 1)
                {
                    model.movableCellCountOutDoor += totalRangeC;
                }
                else
                {
                    model.movableCellCountOutDoor += -totalRangeC;
                }
            }
        }

        public void UpdateMovableCell()
        {
            // Counts restart from the totals saved by InitializeMovableCell and are reduced by
            // each settled piece.
            model.movableCellCountInDoor = model.allCellCountInDoor;
            model.movableCellCountOutDoor = model.allCellCountOutDoor;

            foreach (var item in model.currentFurnitureList)
            {
                if (item != null)
                {
                    var controller = item.GetComponent<GardenObjectController>();
                    if (controller != null)
                    {
                        //置いた時には控除すると配置不可駄目設定されてセルが空色に見えたのを防ぐ。
                        if (controller.isNewSettingFurniture == false)
                        {
                            SetCellMovableState(
                                GardenModel.GetFurnitureSizeGrid(controller), controller.isWallFurniture,
                                1);
                            CalcMovableCellCount(controller.currentPosY, controller.currentFurnitureData.width, controller.currentFurnitureData.height, 2);
                        }
                    }
                }
            }
        }

        public void UpdateWallCell()
        {
            // Re-marks the footprint of each settled wall piece; the free-cell counts are not
            // touched.
            foreach (var item in model.currentWallFurnitureList)
            {
                if (item != null)
                {
                    var controller = item.GetComponent<GardenObjectController>();
                    if (controller != null)
                    {
                        if (controller.isNewSettingFurniture == false)
                        {
                            SetCellMovableState(
                                GardenModel.GetFurnitureSizeGrid(controller), controller.isWallFurniture,
                                1);
                        }
                    }
                }
            }
        }

        private IEnumerator InitializeWallCell()
        {
            // Old views are destroyed, then all 32 by 4 wall cells are reset to 0 and get a new
            // view.
            foreach (var obj in model.settableWallCellViewList)
            {
                if (obj != null)
                {
                    UnityEngine.Object.Destroy(obj);
                }
            }
            model.settableWallCellViewList.Clear();
            for (int i = 0; i <= 31; i++)
            {
                for (int j = 0; j <= MAX_WALL_COUNT_Y; j++)
                {
                    model.settableWallCellList[i, j] = 0;
                    SetWallCellView(i, j);
                }
            }
            //カメラ移動直後は、ピクセル単位がばらばらだったので※unityの仕様らしい
            //開始処理終了前に１フレーム待つことで初期化処理の時間をかせぐ
            yield return null;
        }

        private IEnumerator InitializeMovableCell()
        {
            // Counts restart at 0 and are increased once per movable cell created below.
            model.movableCellCountInDoor = 0;
            model.movableCellCountOutDoor = 0;

            foreach (var obj in model.movableCellViewList)
            {
                if (obj != null)
                {
                    UnityEngine.Object.Destroy(obj);
                }
            }
            model.movableCellViewList.Clear();

            model.inDoorCellViewList.Clear();
            model.outDoorCellViewList.Clear();
            for (int i = 0; i <= MAX_FLOOR_COUNT_X; i++)
            {
                for (int j = 0; j <= MAX_FLOOR_COUNT_Y; j++)
                {
                    // Rows up to y 20 use the indoor rectangle x 9..26, y 5..18 (18 × 14 = 252
                    // cells); the remaining rows use the outdoor rectangle x 12..29, y 24..33 (18
                    // × 10 = 180 cells). Cells outside both are 1 and get no view; for example
                    // (10, 22) is blocked.
                    if (IsInDoorCoord(j) == true)
                    {
                        if (i >= 9 && j >= 5 && i <= 26 && j <= 18)
                        {
                            model.movableCellCountInDoor++;
                            model.movableCellList[i, j] = 0;
                            CreateMovableCells(i, j, 0, 0);
                        }
                        else
                        {
                            model.movableCellList[i, j] = 1;
                        }
                    }
                    else
                    {
                        if (i >= PAWN_OUTDOORS_COUNT_MIN_X && j >= PAWN_OUTDOORS_COUNT_MIN_Y && i <= PAWN_OUTDOORS_COUNT_MAX_X && j <= PAWN_OUTDOORS_COUNT_MAX_Y)
                        {
                            model.movableCellCountOutDoor++;
                            model.movableCellList[i, j] = 0;
                            CreateMovableCells(i, j, 0, 1);
                        }
                        else
                        {
                            model.movableCellList[i, j] = 1;
                        }
                    }
                }
            }
            // The totals are saved so UpdateMovableCell can start again from them.
            model.allCellCountInDoor = model.movableCellCountInDoor;
            model.allCellCountOutDoor = model.movableCellCountOutDoor;

            //カメラ移動直後は、ピクセル単位がばらばらだったので※unityの仕様らしい
            //開始処理終了前に１フレーム待つことで初期化処理の時間をかせぐ
            yield return null;
        }

        public bool IsInDoorCoord(int y)
        {
            // Rows y 0..20 count as indoor here.
            return (y <= 20);
        }

        /// <summary>
        /// スライスした家具の画像データから判定を取って移動可能かどうかを判定する
        /// </summary>
        /// <param name="posGridList">スライスされたマスをタップした時の座標</param>
        /// <param name="setStateType">セットするセルの設定値</param>
        public void SetCellMovableState(List<Vector2> posGridList, bool isWallType, int setStateType)
        {
            // Writes the state into the floor or wall array and switches the cell's look. Each
            // footprint cell must have a view created by the Initialize methods, since
            // Find(...).gameObject does not allow a missing cell.
            if (!isWallType)
            {
                foreach (var posFrnGrData in posGridList)
                {
                    model.movableCellList[(int)posFrnGrData.x, (int)posFrnGrData.y] = setStateType;
                    var obj = "movableCellx" + (int)posFrnGrData.x + "y" + (int)posFrnGrData.y;
                    var cell = movableCellViewObject.transform.Find(obj).gameObject;
                    if (cell != null)
                    {
                        switch (setStateType)
                        {
                            case 0:
                                cell.transform.Find("MovableCell").gameObject.SetActive(true);
                                cell.transform.Find("ClosedCell").gameObject.SetActive(false);
                                break;
                            case 1:
                                cell.transform.Find("MovableCell").gameObject.SetActive(false);
                                cell.transform.Find("ClosedCell").gameObject.SetActive(true);
                                break;
                        }
                    }
                }
            }
            else
            {
                foreach (var posFrnGrData in posGridList)
                {
                    // + 14 maps the wall x to its array index, as in PlaceWallFurniture.
                    model.settableWallCellList[(int)posFrnGrData.x + 14, (int)posFrnGrData.y] = setStateType;
                    var obj = "wallCellx" + (int)posFrnGrData.x + "y" + (int)posFrnGrData.y;
                    var cell = settableWallCellViewObject.transform.Find(obj).gameObject;
                    if (cell != null)
                    {
                        switch (setStateType)
                        {
                            case 0:
                                cell.transform.Find("SettableCell").gameObject.SetActive(true);
                                cell.transform.Find("UnSettableCell").gameObject.SetActive(false);
                                break;
                            case 1:
                                cell.transform.Find("SettableCell").gameObject.SetActive(false);
                                cell.transform.Find("UnSettableCell").gameObject.SetActive(true);
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 家具が現在置けるかどうか
        /// </summary>
        /// <returns><c>true</c>, if place furniture was caned, <c>false</c> otherwise.</returns>
        /// <param name="posGridList">Position grid list.</param>
        /// <param name="isWallType">If set to <c>true</c> is wall type.</param>
        public bool CanPlaceFurniture(List<Vector2> posGridList, bool isWallType)
        {
            // false as soon as one footprint cell fails. Floor cells must lie in x 0..30 and y
            // 0..34 and hold 0.
            if (!isWallType)
            {
                foreach (var posFrnGrData in posGridList)
                {
                    if ((int)posFrnGrData.x < 0 || (int)posFrnGrData.x > MAX_FLOOR_COUNT_X || (int)posFrnGrData.y < 0 || (int)posFrnGrData.y > MAX_FLOOR_COUNT_Y)
                    {
                        return false;
                    }
                    if (model.movableCellList[(int)posFrnGrData.x, (int)posFrnGrData.y] != 0)
                    {
                        return false;
                    }
                }
            }
            else
            {
                // A wall footprint spanning both negative and non-negative x is rejected; for
                // example x -1..0 fails.
                if (posGridList.Min(a => a.x) <= -1f)
                {
                    if (0f <= posGridList.Max(a => a.x))
                    {
                        return false;
                    }

                }
                foreach (var posFrnGrData in posGridList)
                {
                    // Wall cells must lie in x -14..17 and y 0..3 and hold 0.
                    if ((int)posFrnGrData.x < MIN_WALL_COUNT_X || (int)posFrnGrData.x > MAX_WALL_COUNT_X || (int)posFrnGrData.y < 0 || (int)posFrnGrData.y > MAX_WALL_COUNT_Y)
                    {
                        return false;
                    }
                    if (model.settableWallCellList[(int)posFrnGrData.x + 14, (int)posFrnGrData.y] != 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 指定の本尊データからPawnを新規作成する
        /// </summary>
        /// <param name="hotokeData">Hotoke data.</param>
        public void CreatePawnAtRandomCoord(int hotokeData)
        {

            // A hotoke already wandering, bathing or on duty is not spawned again.
            var inGarden = CheckInGarden(hotokeData);
            if (inGarden == true)
            {
                return;
            }

            // Only areas with at least one free cell are used; when both qualify the area is
            // picked at random, otherwise the area that still has room.
            bool isCreateInDoor = (model.movableCellCountInDoor >= 1);
            bool isCreateOutDoor = (model.movableCellCountOutDoor >= 1);

            if (isCreateInDoor==false && isCreateOutDoor== false)
            {
                return;
            }
            int setType = 0;
            if (isCreateInDoor==true && isCreateOutDoor==true)
            {
                setType = (UnityEngine.Random.Range(0, 2) == 0) ? 0 : 1;
            }
            else if (isCreateOutDoor==true)
            {
                setType = 1;
            }
            // setType 0 is the indoor area and 1 the outdoor area.
            var coord = CalcRandomMovableCellCoord(hotokeData, setType);
            CreatePawn(coord.x, coord.y, hotokeData);
        }
        public void InitPawnMessageBaloon(GameObject pawnObj)
        {
            // Balloons are parented under frontEffectAnchor and kept in currentMessageBaloonList,
            // which ResetBaloonMessageObject and SetPawnVisible walk; they start hidden.
            var obj = Instantiate(pawnMessageObj);
            var baloonController = obj.GetComponent<PawnMessageController>();
            obj.transform.SetParent(frontEffectAnchor.transform);
            model.currentMessageBaloonList.Add(obj);
            baloonController.camera = this.camera;
            baloonController.targetObj = pawnObj;
            var controller = pawnObj.GetComponent<GardenObjectController>();
            controller.messageBaloonObj = obj;
            baloonController.HideBaloon();
        }
        /// <summary>
        /// Pawnメッセージと同様の処理
        /// </summary>
        /// <param name="lindenObj"></param>
        public void InitLindenMessageBaloon(GameObject lindenObj)
        {
            // Same setup as the pawn balloon, attached to the linden object.
            var obj = Instantiate(pawnMessageObj);
            var baloonController = obj.GetComponent<PawnMessageController>();
            obj.transform.SetParent(frontEffectAnchor.transform);
            model.currentMessageBaloonList.Add(obj);
            baloonController.camera = this.camera;
            baloonController.targetObj = lindenObj;
            var controller = lindenObj.GetComponent<GardenObjectController>();
            controller.messageBaloonObj = obj;
            baloonController.HideBaloon();
        }

        public void InitLindenCounter(GameObject lindenObj)
        {
            // The counter also joins currentMessageBaloonList, so it is destroyed with the
            // balloons.
            var obj = Instantiate(lindenCounterObj);
            var counterController = obj.GetComponent<LindenCountController>();
            obj.transform.SetParent(frontEffectAnchor.transform);
            model.currentMessageBaloonList.Add(obj);
            counterController.camera = this.camera;
            counterController.targetObj = lindenObj;
            var controller = lindenObj.GetComponent<GardenObjectController>();
            controller.lindenCounterObj = obj;
            counterController.HideBaloon();
        }

        /// <summary>
        /// 指定の座標でPawnを新規作成する
        /// </summary>
        /// <param name="posX">指定の座標X</param>
        /// <param name="posY">指定の座標Y</param>
        /// <param name="hotokeData">Hotoke identifier.</param>
        public void CreatePawn(int posX, int posY, int hotokeData)
        {
            // The pawn and its hotoke id are registered before anything else, so CheckInGarden
            // treats the id as present right away.
            var listItem = GameObject.Instantiate(pawn);
            Pawn.Initialize(listItem.GetComponent<SkeletonAnimation>(), hotokeData);
            listItem.transform.localPosition = Vector3.zero;
            model.currentPawnList.Add(listItem);
            model.currentHotokeList.Add(hotokeData);

            var spineAnimation = listItem.GetComponent<SkeletonAnimation>();
            spineAnimation.AnimationName = "stay1";
            listItem.transform.localScale = Vector3.one * pawnScale.Value;

            var controller = listItem.GetComponent<GardenObjectController>();
            if (controller != null)
            {
                Debug.Log("setHotokeDataId: " + hotokeData);
                controller.camera = this.camera;
                controller.SetHotokeData(Hotoke.GetMaster(hotokeData));
                controller.currentPawnActionType = PawnActionType.NORMAL;
                // Random.Range with int bounds excludes the maximum, so this yields direction 0 or
                // 1.
                var targetDirection = (FacingDirection)UnityEngine.Random.Range(0, 2);
                //初期状態から奥を向いている状態にする
                Pawn.SetPawnSkin(spineAnimation, Pawn.SkinNameDefines._01_nomal_, controller.IsReversed ? Pawn.SkinNameSuffix.right : Pawn.SkinNameSuffix.left);
                controller.SetDirection(targetDirection);
                // The tag uses the list count after Add; the first pawn gets "pawn_1_" followed by
                // its id.
                controller.serialTag = "pawn_" + model.currentPawnList.Count.ToString() + "_" + hotokeData.ToString();
                // The next cell is chosen before the pawn is placed on its start cell.
                CommandPawnToMoveNextCell(posX, posY, controller);
                controller.SetPosition(posX, posY);
                InitPawnMessageBaloon(listItem);
                // Pawns in visits and screenshots cannot be picked up.
                if (currentViewModeType != ViewModeType.FRIEND_VISIT && currentViewModeType != ViewModeType.SCREEN_SHOT)
                {
                    SubscribeAsDraggableGardenObject(controller);
                }
            }
        }

        public void CommandPawnToMoveNextCell(int posX, int posY, GardenObjectController pawnController)
        {
            // A pawn with no free neighbour is marked not movable; otherwise it gets the
            // neighbouring cell as its next target.
            var nextCell = GetMovableNextCellDirection(posX, posY);
            if (nextCell == Direction.INVALID)
            {
                pawnController.isMovable = false;
            }
            else
            {
                Vector2Int t = new Vector2Int(posX, posY);
                t = t.GetDirectionAppliedCoord(nextCell);
                pawnController.SetNextMovePos(posX, posY, t.x, t.y);
                pawnController.isMovable = true;
            }
        }

        public Vector2Int CalcRandomMovableCellCoord(int hotokeData, int setType)
        {
            // Index 0 is the indoor area and 1 the outdoor area. Random.Range with ints excludes
            // the maximum, so indoor x is 9..26 and y 5..18, outdoor x 12..28 and y 24..32.
            int[] coordXMapping = new int[] { 9, PAWN_OUTDOORS_COUNT_MIN_X };
            int[] coordXIndoorMaxX = new int[] { 27, PAWN_OUTDOORS_COUNT_MAX_X };
            int[] coordYMapping = new int[] { 5, PAWN_OUTDOORS_COUNT_MIN_Y };
            int[] coordYMaxX = new int[] { 19, PAWN_OUTDOORS_COUNT_MAX_Y };

            Vector2Int resultCoord = Vector2Int.zero;

            while (true)
            {
                resultCoord.x = UnityEngine.Random.Range(coordXMapping[setType], coordXIndoorMaxX[setType]);
                resultCoord.y = UnityEngine.Random.Range(coordYMapping[setType], coordYMaxX[setType]);
                // A drawn cell holding a non-zero value ends the loop and is returned unchanged; a
                // free cell with a free neighbour returns that neighbour; a free cell with no free
                // neighbour draws again.
                if (model.movableCellList[resultCoord.x, resultCoord.y] != 0)
                {
                    break;
                }
                else
                {
                    var nextCell = GetMovableNextCellDirection(resultCoord.x, resultCoord.y);
                    if (nextCell != Direction.INVALID)
                    {
                        resultCoord = resultCoord.GetDirectionAppliedCoord(nextCell);
                        break;
                    }
                }
            }
            return resultCoord;
        }

            /// <summary>
            /// 現在指定しているセルに家具が配置可能かどうか
            /// </summary>
            /// <returns><c>true</c>, if cell movable was ised, <c>false</c> otherwise.</returns>
            /// <param name="posX">Position x.</param>
            /// <param name="posY">Position y.</param>
        public bool IsCellMovable(int posX, int posY)
        {
            // Cells outside x 0..30 or y 0..34 fail. model.currentDragObject must be set, since
            // the rule depends on whether it is furniture or a pawn.
            if (posX < 0)
            {
                return false;
            }
            if (posX > MAX_FLOOR_COUNT_X)
            {
                return false;
            }
            if (posY < 0)
            {
                return false;
            }
            if (posY > MAX_FLOOR_COUNT_Y)
            {
                return false;
            }

            var controller = model.currentDragObject;
            bool isSettable = false;
            if (controller.currentObjectType == GardenObjectController.ObjectType.FURNITURE)
            {
                //インのセルに屋外家具、アウトのセルに屋内家具が配置されるのを防ぐ
                if (IsInDoorCoord(posY) != model.currentDragObject.currentFurnitureData.IsIndoorFurniture)
                {
                    return false;
                }

                var placedItemSizePos = GardenModel.GetFurnitureSizeGrid(posX, posY, controller.currentFurnitureData, controller.IsReversed);

                isSettable = CanPlaceFurniture(placedItemSizePos, false);
            }
            else if (controller.currentObjectType == GardenObjectController.ObjectType.PAWN)
            {
                // A pawn only needs its own cell to be free; objects that are neither furniture
                // nor pawn get false.
                if (model.movableCellList[posX, posY] == 0)
                {
                    isSettable = true;
                }
            }

            return isSettable;
        }

        public bool IsWallSettable(int posX, int posY)
        {
            bool isSettable = false;

            // Cells outside x -14..17 or y 0..3 fail; the footprint of the current drag object is
            // then checked against the wall array.
            if (posX < MIN_WALL_COUNT_X)
            {
                return isSettable;
            }
            if (posX > MAX_WALL_COUNT_X)
            {
                return isSettable;
            }
            if (posY < 0)
            {
                return isSettable;
            }
            if (posY > MAX_WALL_COUNT_Y)
            {
                return isSettable;
            }

            var controller = model.currentDragObject;
            var placedItemSizePos = GardenModel.GetFurnitureSizeGrid(posX, posY, controller.currentFurnitureData, controller.IsReversed);

            var furnitureViewCanPlace = CanPlaceFurniture(placedItemSizePos, true);
            if (furnitureViewCanPlace)
            {
                isSettable = true;
            }

            return isSettable;
        }

        /// <summary>
        ///現在の座標から4辺に移動可能かどうかを判定する。
        /// </summary>
        /// <returns>どちらか移動可能ならそのtypeを返す</returns>
        /// <param name="posX">Position x.</param>
        /// <param name="posY">Position y.</param>
        public Direction GetMovableNextCellDirection(int posX, int posY)
        {
            Direction resultDir = Direction.INVALID;
            var canMoveList = new List<Direction>();
            // The neighbours are read without bounds checks, so the cell needs a margin of one
            // inside the array; the movable rectangles (x 9..29, y 5..33) keep it within 0..30 and
            // 0..34. UP is y - 1 and DOWN is y + 1.
            if (model.movableCellList[posX, posY - 1] == 0)
            {
                canMoveList.Add(Direction.UP);
            }
            if (model.movableCellList[posX + 1, posY] == 0)
            {
                canMoveList.Add (Direction.RIGHT);
            }
            if (model.movableCellList[posX, posY + 1] == 0)
            {
                canMoveList.Add(Direction.DOWN);
            }
            if (model.movableCellList[posX - 1, posY] == 0)
            {
                canMoveList.Add(Direction.LEFT);
            }
            if (canMoveList.Count >= 1)
            {
                // One free direction is chosen at random.
                resultDir = canMoveList[UnityEngine.Random.Range(0, canMoveList.Count)];
            }
            return resultDir;
        }

        public GameObject SetPawnInBath(int hotokeData, float randTime = 0.0f)
        {
            // null for id 0, for a hotoke already in the garden, or below when all four slots are
            // taken.
            if (hotokeData == 0 || CheckInGarden(hotokeData) == true)
            {
                return null;
            }

            float intervalTotalSeconds = 0.0f;
            // Recovery time is a random value between 12 and 16 seconds.
            intervalTotalSeconds += UnityEngine.Random.Range(12.0f, 16.0f);
            int bathNo = -1;
            PawnMoveType setMoveType = PawnMoveType.IN_BATH_1;
            for (int i = 0; i < model.recoveringHotokeDataList.Length; i++)
            {
                // The first free slot (id 0) is taken, and its index chooses bath route 1 to 4.
                if (model.recoveringHotokeDataList[i] == 0)
                {
                    bathNo = i;
                    switch (bathNo)
                    {
                        case 0:
                            setMoveType = PawnMoveType.IN_BATH_1;
                            break;
                        case 1:
                            setMoveType = PawnMoveType.IN_BATH_2;
                            break;
                        case 2:
                            setMoveType = PawnMoveType.IN_BATH_3;
                            break;
                        case 3:
                            setMoveType = PawnMoveType.IN_BATH_4;
                            break;
                    }
                    model.recoveringHotokeDataList[i] = hotokeData;
                    break;
                }
            }
            if (bathNo < 0)
            {
                return null;
            }
            // The seated id leaves the reserve so it is not seated twice.
            model.reserveRecoverHotokeDataList.Remove(hotokeData);
            var listItem = GameObject.Instantiate(pawn);
            Pawn.Initialize(listItem.GetComponent<SkeletonAnimation>(), hotokeData);
            listItem.transform.localPosition = new Vector3(0f, 0f, 0f);
            model.recoveringPawnList[bathNo] = listItem;
            var spineAnimation = listItem.GetComponent<SkeletonAnimation>();
            spineAnimation.loop = true;
            Pawn.SetPawnAnimation(spineAnimation, Pawn.AnimationNameDefines.walk);
            listItem.transform.localScale = Vector3.one * pawnScale.Value;
            Pawn.SetPawnSkin(spineAnimation, Pawn.SkinNameDefines._01_nomal_, Pawn.SkinNameSuffix.left);

            var controller = listItem.GetComponent<GardenObjectController>();
            // Each slot uses the shower with the same index, so waterfallList needs at least four
            // entries.
            controller.shower = waterfallList[bathNo];
            if (controller != null)
            {
                controller.SetHotokeData(Hotoke.GetMaster(hotokeData));
                controller.recoveryRandTime = intervalTotalSeconds;
                controller.SetDirection(FacingDirection.RIGHT);
                controller.currentPawnActionType = PawnActionType.RECOVERY;
                controller.SetMoveData(setMoveType);
                InitPawnMessageBaloon(listItem);
            }
            // The collider is turned off, so bath pawns cannot be tapped or dragged.
            listItem.GetComponent<BoxCollider>().enabled=false;
            return listItem;
        }

        /// <summary>
        /// 仏務についている本尊をPawnとして生存させる
        /// </summary>
        /// <returns>The pawn move.</returns>
        public GameObject SetPawnMove(int hotokeId, PawnMoveType setMoveType, float intervalCount)
        {
            // Duty pawns join currentDutyPawnList, wait intervalCount before starting their route,
            // and get no drag subscription.
            var listItem = GameObject.Instantiate(pawn);
            Pawn.Initialize(listItem.GetComponent<SkeletonAnimation>(), hotokeId);
            listItem.transform.localPosition = new Vector3(0f, 0f, 0f);
            model.currentDutyPawnList.Add(listItem);
            var spineAnimation = listItem.GetComponent<SkeletonAnimation>();
            spineAnimation.loop = true;
            Pawn.SetPawnAnimation(spineAnimation, Pawn.AnimationNameDefines.walk);
            Pawn.SetPawnSkin(spineAnimation, Pawn.SkinNameDefines._01_nomal_, Pawn.SkinNameSuffix.left);
            listItem.transform.localScale = Vector3.one * pawnScale.Value;

            var controller = listItem.GetComponent<GardenObjectController>();
            if (controller)
            {
                controller.camera = this.camera;
                controller.waitIntervalCount = intervalCount;
                controller.currentPawnActionType = PawnActionType.DUTY;
                controller.SetHotokeData(Hotoke.GetMaster(hotokeId));
                controller.SetMoveData(setMoveType);
                InitPawnMessageBaloon(listItem);
            }
            return listItem;
        }

        /// <summary>
        /// レイアウト編集開始リクエスト取得データから指定の家具データを取得
        /// </summary>
        /// <param name="furnitureId">Furniture identifier.</param>
        public ResponseGardenLayoutstartFurniture GetLayoutStartDataById(int furnitureId)
        {
            // The last matching entry wins; with no match a new empty object is returned rather
            // than null.
            var furnitureData = new ResponseGardenLayoutstartFurniture();
            foreach (var fd in model.layoutStartData.furniture)
            {
                if (fd != null && fd.furniture_id == furnitureId)
                {
                    furnitureData = fd;
                }
            }
            return furnitureData;
        }

        /// <summary>
        /// 購入結果画面からレイアウト編集の購入結果画面更新
        /// </summary>
        public void ClickShopTrialButton(FurnitureData shopData, Sprite setSprite)
        {
            // Stops at the stock limit for one more piece. Otherwise the trial dialog is prepared,
            // the piece is flagged as new and as a trial, its sprite is saved, and it is placed at
            // model.setPosX/setPosY.
            if (model.WillOverFurnitureStockLimit(1))
            {
                ShowFurnitureStockLimitDialog();
                return;
            }
            var fdc = furnitureDialogController;
            if (fdc != null)
            {
                fdc.currentFurnitureData = shopData;
                fdc.SetData(FurnitureDialogController.ViewType.SHOP_BUY_TRIAL, setSprite);
            }
            isNewFurniture = true;
            isTrialSetting = true;
            trialFurnitureSprite = setSprite;
            model.InitializeFurniturePlacementMode(shopData.furnitureType);
            PlaceFurniture(model.setPosX, model.setPosY, shopData.furnitureId, shopData.furnitureType);
        }

        public void ClickBuyResultConfirmButton()
        {
            var fdc = furnitureDialogController;
            // A finished bulk purchase closes both dialogs and refreshes the shop; a single
            // purchase marks the layout as changed and returns to the shop.
            if (fdc.currentViewType == FurnitureDialogController.ViewType.SHOP_BULK_FINISH)
            {
                furnitureDialogController.gameObject.SetActive(false);
                bulkDetailUIObject.gameObject.SetActive(false);
                UpdateShopList();
            }
            else
            {
                isChangeLayout = true;
                furnitureDialogController.gameObject.SetActive(false);
                currentViewModeType = ViewModeType.FURNITURE_BUY;
                showMenuUI();
            }
        }

        public void ClickTradeCancelButton(int furnitureId)
        {
            var furnitureData = Brasatia.Furniture.GetMaster(furnitureId);
            Debug.Log("ClickTradeCancelButton:furnitureId=" + furnitureId + " isTrialSetting=" + isTrialSetting
                      + " currentViewModeType=" + currentViewModeType);
            if (furnitureData != null)
            {
                // Only trial placements are undone here: background-type pieces restore the
                // previous image and other pieces are removed.
                if (isTrialSetting)
                {
                    if (furnitureData.IsSingletonFurniture == true)
                    {
                        //背景設定画面以外から来た場合だけ処理させないとおかしなことになる
                        BgSettingCancelButton();
                    }
                    else
                    {
                        //家具設定　試し置きキャンセル時と同様
                        FurnitureSettingCancelButton();
                    }
                }
            }
        }

        public void ClickBuyButton(int furnitureId, int buyCount)
        {
            var fdc = furnitureDialogController;
            if (fdc != null)
            {
                // A bulk purchase sends the set id with quantity 1, whatever count the trade view
                // shows.
                if (fdc.currentViewType == FurnitureDialogController.ViewType.SHOP_BULK_PURCHASE)
                {
                    gardenAPIManager.SendBulkPurchaseRequest(fdc.currentBulkShopData.bulkId,1);
                }
                else
                {
                    gardenAPIManager.SendPurchaseRequest(furnitureId, buyCount);
                }
            }
        }

        public void ClickSellResultConifirmButton()
        {
            // After a sale the shop view is reopened through FURNITURE_EDIT_BUY.
            furnitureDialogController.gameObject.SetActive(false);
            currentViewModeType = ViewModeType.FURNITURE_EDIT_BUY;
            showMenuUI();
        }

        public void ClickSellButton(int furnitureId, int sellCount)
        {
            // The sale quantity comes from the dialog's trade view.
            gardenAPIManager.SendSellRequest(furnitureId, sellCount);
        }

        public void ClickBulkListThumbImage(FurnitureData shopData, Sprite setSprite)
        {
            // Shows the detail of one piece from a bulk set.
            furnitureDialogController.currentFurnitureData = shopData;
            ShowFurnitureDetailWindow(FurnitureDialogController.ViewType.SHOP_DETAIL, setSprite);
        }

        public void ClickBulkBuyButton(FurnitureShopBulkListController.BulkData bulkData, Sprite setSprite, int totalPrice)
        {
            // The stock check counts every piece in the set, so a set of 5 needs room for 5.
            if (model.WillOverFurnitureStockLimit(bulkData.furnitureIdList.Count()))
            {
                ShowFurnitureStockLimitDialog();
                return;
            }
            furnitureDialogController.currentBulkShopData = bulkData;
            furnitureDialogController.bulkTotalPrice = totalPrice;
            ShowFurnitureDetailWindow(FurnitureDialogController.ViewType.SHOP_BULK_PURCHASE, setSprite);
        }

        public void ClickShopBuyButton(FurnitureData shopData, Sprite setSprite)
        {
            // Stops at the stock limit for one more piece; otherwise the buy dialog opens.
            if (model.WillOverFurnitureStockLimit(1))
            {
                ShowFurnitureStockLimitDialog();
                return;
            }
            furnitureDialogController.currentFurnitureData = shopData;
            ShowFurnitureDetailWindow(FurnitureDialogController.ViewType.SHOP_BUY, setSprite);
        }

        public void ClickInventorySellButton(FurnitureData inventoryData, Sprite setSprite)
        {
            // Opens the sell view for an owned piece.
            furnitureDialogController.currentFurnitureData = inventoryData;
            ShowFurnitureDetailWindow(FurnitureDialogController.ViewType.SHOP_SELL, setSprite);
        }

        public void ClickInventoryDetailThumbImage(FurnitureData furnitureData, Sprite setSprite)
        {
            // Plays the confirm sound itself, then opens the inventory detail.
            CalbeTia.SoundConfigure.Play(SeId.ID_00001_CONFIRM);
            furnitureDialogController.currentFurnitureData = furnitureData;
            ShowFurnitureDetailWindow(FurnitureDialogController.ViewType.INVENTORY_DETAIL, setSprite);
        }

        public void ClickShopDetailThumbImage(FurnitureData shopData, Sprite setSprite)
        {
            // Plays the confirm sound itself, then opens the shop detail.
            CalbeTia.SoundConfigure.Play(SeId.ID_00001_CONFIRM);
            furnitureDialogController.currentFurnitureData = shopData;
            ShowFurnitureDetailWindow(FurnitureDialogController.ViewType.SHOP_DETAIL, setSprite);
        }

        public void ClickShopBulkThumbImage(FurnitureShopBulkListController.BulkData bulkData, Sprite setSprite)
        {
            // The bulk detail view gets the inventory, layout start data, coin count and row
            // prefab before SetData builds it.
            bulkDetailUIObject.furnitureInventoryDataList = model.furnitureInventoryDataList;
            bulkDetailUIObject.layoutStartData = model.layoutStartData;
            bulkDetailUIObject.furnitureCoin = model.gardenData.furniture_coin;
            bulkDetailUIObject.separatelyPrefab = furnitureListItemViewPrefab.gameObject;
            bulkDetailUIObject.currentBulkData = bulkData;
            bulkDetailUIObject.SetData(setSprite);
            // The callbacks are assigned with =, so each open replaces the ones bound to the
            // previously shown set.
            bulkDetailUIObject.OnClickListBuyButton = () =>
            {
                ClickShopBuyButton(bulkDetailUIObject.selectedShopListData, bulkDetailUIObject.selectedShopListSprite);
            };
            bulkDetailUIObject.OnClickListThumbImage = () =>
            {
                ClickBulkListThumbImage(bulkDetailUIObject.selectedShopListData,
                                        bulkDetailUIObject.selectedShopListSprite);
            };
            bulkDetailUIObject.OnClickBulkPurchaseButton = () =>
            {
                ClickBulkBuyButton(bulkData, setSprite, bulkDetailUIObject.totalPrice);
            };
            bulkDetailUIObject.gameObject.SetActive(true);
        }

        public void ClickInventorySettingButton(int furnitureId, FurnitureCategory1 furnitureType)
        {
            // Inventory placement is new but not a trial, so cancelling returns to the inventory
            // list.
            isNewFurniture = true;
            model.InitializeFurniturePlacementMode(furnitureType);
            PlaceFurniture(model.setPosX, model.setPosY, furnitureId, furnitureType);
        }

        public void SetPawnVisible(bool isVisible)
        {
            // Hiding stops every shower; showing restarts the shower only for a pawn on the
            // IN_BATH_1 route whose move has started.
            if (isVisible == false)
            {
                foreach (var shower in waterfallList)
                {
                    shower.StopShower();
                }
            }
            else
            {
                foreach (var pawn in model.recoveringPawnList)
                {
                    if (pawn != null)
                    {
                        var controller = pawn.GetComponent<GardenObjectController>();
                        if (controller.currentMoveType == PawnMoveType.IN_BATH_1
                            && controller.currentMoveState == PawnMoveStateType.MOVE_START)
                        {
                            pawn.GetComponent<GardenObjectController>().shower.PlayShower();
                        }
                    }
                }
            }
            //メッセージバルーンも強制非表示
            model.currentMessageBaloonList.ForEach(a => a.SetActive(false));
            // Balloons are hidden either way, then wandering, bath and duty pawns are shown or
            // hidden together; empty slots are skipped.
            var allPawnList = new List<GameObject>();
            allPawnList.AddRange(model.currentPawnList);
            allPawnList.AddRange(model.recoveringPawnList);
            allPawnList.AddRange(model.currentDutyPawnList);
            var list = allPawnList.Where(a => a != null);
            foreach (var item in list)
            {
                item.SetActive(isVisible);
            }
        }

        public void FurnitureSettingCancelButton()
        {
            //家具や未設置中なら完全破棄
            var controller = model.currentDragObject;
            if (controller)
            {
                // A new piece is destroyed and removed from its list. A placed piece goes back to
                // the position saved by the last confirm and its cells are re-marked; only floor
                // pieces restore their direction.
                if (isNewFurniture)
                {
                    if (controller.isWallFurniture == true)
                    {
                        if (model.currentWallFurnitureList.Contains(controller.gameObject))
                        {
                            UnityEngine.Object.Destroy(controller.gameObject);
                            model.currentWallFurnitureList.Remove(controller.gameObject);
                        }
                    }
                    else
                    {
                        if (model.currentFurnitureList.Contains(controller.gameObject))
                        {
                            UnityEngine.Object.Destroy(controller.gameObject);
                            model.currentFurnitureList.Remove(controller.gameObject);
                        }
                    }
                }
                else
                {
                    controller.SetPosition(controller.resetPosX, controller.resetPosY);
                    controller.GetComponent<FurnitureView>().SetOutlineColor(true);
                    if (controller.isWallFurniture == true)
                    {
                        //壁家具の置ける場所を更新
                        UpdateWallCell();
                    }
                    else
                    {
                        controller.SetDirection(controller.resetDirection);
                        //置ける場所を更新
                        UpdateMovableCell();
                    }
                }
                HideGrid();
                controller.ShowGrid(false);
            }

            model.currentDragObject.GetComponent<FurnitureView>().SetHighlightMode(false);
            dropBgObj.gameObject.SetActive(false);
            allowScreenInput = true;
            model.currentDragObject = null;
            //家具購入時の仮設置キャンセルの場合
            if (isNewFurniture)
            {
                if (isTrialSetting)
                {
                    currentViewModeType = ViewModeType.FURNITURE_BUY;
                }
                else //家具一覧から編集に来た場合。
                {
                    currentViewModeType = ViewModeType.FURNITURE_LIST;
                }
            }
            else
            {
                currentViewModeType = ViewModeType.FURNITURE_EDIT;
            }
            //家具配置新規の試し置きモードを終了させる。
            isTrialSetting = false;
            isNewFurniture = false;
            showMenuUI();
        }

        public void FurnitureSettingRemoveButton()
        {
            // Removes the piece being edited from the scene and from its list, marks the layout as
            // changed and returns to the edit top; the showMenuUI call there runs HideGrid, which
            // recomputes the free-cell counts.
            var controller = model.currentDragObject;
            if (controller.isWallFurniture == true)
            {
                if (model.currentWallFurnitureList.Contains(model.currentDragObject.gameObject))
                {
                    UnityEngine.Object.Destroy(model.currentDragObject.gameObject);
                    model.currentWallFurnitureList.Remove(model.currentDragObject.gameObject);
                }
            }
            else
            {
                if (model.currentFurnitureList.Contains(model.currentDragObject.gameObject))
                {
                    UnityEngine.Object.Destroy(model.currentDragObject.gameObject);
                    model.currentFurnitureList.Remove(model.currentDragObject.gameObject);
                }
            }
            InitializeMovableCell();
            dropBgObj.gameObject.SetActive(false);
            allowScreenInput = true;
            model.currentDragObject = null;
            isChangeLayout = true;
            currentViewModeType = ViewModeType.FURNITURE_EDIT;
            showMenuUI();
        }

        public void FurnitureRotationButton()
        {
            var controller = model.currentDragObject;
            if (controller)
            {
                //反転
                controller.SetReverseDirection(controller.facingDirection);

                //当たり判定の大きさはUPDATEに任せる
                bool isSettable = IsCellMovable(controller.currentPosX, controller.currentPosY);

                controller.GetComponent<FurnitureView>().SetOutlineColor(isSettable);
                UpdateFurnitureSettingConfirmButton();
            }
        }

        public void BgSettingCancelButton()
        {
            // Restores the image saved in PlaceSingletonFurniture, chosen by the category stored
            // there.
            switch (model.settingFurnitureType)
            {
                case FurnitureCategory1.FLOOR_TILE:
                    ChangeFloorImage(model.backupBgId);
                    break;
                case FurnitureCategory1.WALL_TILE:
                    ChangeWallImage(model.backupBgId);
                    break;
                case FurnitureCategory1.BACKGROUND:
                    ChangeBgImage(model.backupBgId);
                    break;
            }
            isNewFurniture = false;
            // A trial returns to the shop; any other path returns to the edit top.
            if (isTrialSetting)
            {
                isTrialSetting = false;
                furniturePlacementView.gameObject.SetActive(false);
                currentViewModeType = ViewModeType.FURNITURE_BUY;
            }
            else//購入から来た時以外
            {
                //戻るだけ。
                currentViewModeType = ViewModeType.FURNITURE_EDIT;
            }
            showMenuUI();
        }

        /// <summary>
        /// 試し置き状態から購入する時の設定処理
        /// </summary>
        private void BuyTrialFurniture()
        {
            // The current cell and direction are stored as the new reset point, so a later cancel
            // returns the piece here.
            var controller = model.currentDragObject;
            if (controller)
            {
                controller.resetPosY = controller.currentPosY;
                controller.resetPosX = controller.currentPosX;
                controller.resetDirection = controller.facingDirection;
                // Asymmetric pieces are mirrored by flipping the x scale.
                if (controller.currentFurnitureData.IsAsymmetry)
                {
                    //非対称な家具の場合
                    controller.transform.localScale = Vector3.Scale(controller.transform.localScale, new Vector3(-1f, 1f, 1f));
                }
                controller.ShowGrid(false);
            }
            controller.isNewSettingFurniture = false;
            controller.isTap = false;
            dropBgObj.gameObject.SetActive(false);
            allowScreenInput = true;
            model.currentDragObject.GetComponent<FurnitureView>().SetHighlightMode(false);

            furniturePlacementView.gameObject.SetActive(false);
            // The piece stays the drag object while the trial-buy dialog is open, so cancelling
            // the purchase can still remove it through FurnitureSettingCancelButton.
            furnitureDialogController.isTrial = true;

            ShowFurnitureDetailWindow(FurnitureDialogController.ViewType.SHOP_BUY_TRIAL, trialFurnitureSprite);
        }

        private void ConfirmFurniturePlacement()
        {
            // Commits the piece: its cell and direction become the reset point, it stops being new
            // so UpdateMovableCell counts its footprint, and the layout is marked as changed.
            var controller = model.currentDragObject;
            if (controller)
            {
                controller.resetPosY = controller.currentPosY;
                controller.resetPosX = controller.currentPosX;
                controller.resetDirection = controller.facingDirection;
                controller.ShowGrid(false);
            }
            controller.isNewSettingFurniture = false;
            dropBgObj.gameObject.SetActive(false);
            allowScreenInput = true;
            model.currentDragObject.GetComponent<FurnitureView>().SetHighlightMode(false);
            model.currentDragObject = null;
            currentViewModeType = ViewModeType.FURNITURE_EDIT;
            isNewFurniture = false;
            isChangeLayout = true;
            // Floor and wall occupancy are refreshed before the UI returns to the edit top.
            UpdateMovableCell();
            UpdateWallCell();
            showMenuUI();
        }

        public void StartFurnitureSetting()
        {
            // Entering FURNITURE_SETTING makes showMenuUI show the placement view and the grid
            // stored in viewGridType.
            currentViewModeType = ViewModeType.FURNITURE_SETTING;
            showMenuUI();
        }

        public void StartLindenSetting()
        {
            // LINDEN_SETTING shows the linden placement view and its grid.
            currentViewModeType = ViewModeType.LINDEN_SETTING;
            showMenuUI();
        }

        public void LindenSettingCancelButton()
        {
            // The linden goes back to its saved position and the UI returns to LINDEN_EDIT.
            var controller = model.currentDragObject;
            if (controller)
            {
                controller.SetPosition(controller.resetPosX, controller.resetPosY);
                controller.ShowGrid(false);
            }
            dropBgObj.gameObject.SetActive(false);
            allowScreenInput = true;
            model.currentDragObject = null;
            currentViewModeType = ViewModeType.LINDEN_EDIT;
            isTrialSetting = false;
            showMenuUI();
        }

        private void ConfirmLindenPlacement()
        {
            // Same commit as ConfirmFurniturePlacement, but the UI returns to LINDEN_EDIT.
            var controller = model.currentDragObject;
            if (controller)
            {
                controller.resetPosY = controller.currentPosY;
                controller.resetPosX = controller.currentPosX;
                controller.resetDirection = controller.facingDirection;
                controller.ShowGrid(false);
            }
            controller.isNewSettingFurniture = false;
            dropBgObj.gameObject.SetActive(false);
            allowScreenInput = true;
            model.currentDragObject.GetComponent<FurnitureView>().SetHighlightMode(false);
            model.currentDragObject = null;
            currentViewModeType = ViewModeType.LINDEN_EDIT;
            isNewFurniture = false;
            isChangeLayout = true;
            UpdateMovableCell();
            UpdateWallCell();
            showMenuUI();
        }

        public void MoveCameraByGrid(int posX, int posY, GardenObjectController obj)
        {
            // Sets the current cell, moves the markers, and centres the camera on the cell's world
            // position at z -100.
            model.setPosX = posX;
            model.setPosY = posY;
            UpdateCurrentPosCell();
            if (obj != null)
            {
                var gridWorldPlace = obj.GetWorldPositionByIso(posX, posY);
                camera.transform.position = new Vector3(gridWorldPlace.x, gridWorldPlace.y - 0.0f, -100f);
            }
        }

        /// <summary>
        /// マウスの現在位置を壁のグリッドで区切られた座標に変換して返す。
        /// 範囲外なら(-1,-1)を返す。
        /// </summary>
        /// <returns>The to wall grid.</returns>
        /// <param name="posX">Position x.</param>
        /// <param name="posY">Position y.</param>
        public Vector3 WorldToWallGrid(float posX, float posY)
        {
            // Left margins are tried first, then the wider right margins. Example: a wall cell
            // view at (1.0, 2.0) and a point at (1.2, 2.1) are 0.2 and 0.1 apart, within 0.24 and
            // 0.14, so that cell is returned.
            float marginLeftX = 0.24f;
            float marginLeftY = 0.14f;
            float marginRightX = 0.316f;
            float marginRightY = 0.24f;

            var resultPos = new Vector3(-1f, -1f, 0f);
            resultPos = CheckGridPosInMargin(model.settableWallCellViewList, resultPos, posX, posY, marginLeftX, marginLeftY);
            if (resultPos.x == -1 && resultPos.y == -1)
            {
                resultPos = CheckGridPosInMargin(model.settableWallCellViewList, resultPos, posX, posY, marginRightX, marginRightY);
            }
            return resultPos;
        }

        /// <summary>
        /// マウスの現在位置を床のグリッドで区切られた座標に変換して返す。
        /// 範囲外なら(-1,-1)を返す。
        /// </summary>
        /// <returns>The to floor grid.</returns>
        /// <param name="posX">Position x.</param>
        /// <param name="posY">Position y.</param>
        public Vector3 WorldToFloorGrid(float posX, float posY)
        {
            // Same search over the floor cell views. A point 0.4 off in x fails the left margin
            // 0.38 but passes the right margin 0.446 when y is within 0.18.
            float marginLeftX = 0.38f;
            float marginLeftY = 0.1f;
            float marginRightX = 0.446f;
            float marginRightY = 0.18f;

            var resultPos = new Vector3(-1f, -1f, 0f);

            resultPos = CheckGridPosInMargin(model.movableCellViewList, resultPos, posX, posY, marginLeftX, marginLeftY);
            if (resultPos.x == -1 && resultPos.y == -1)
            {
                resultPos = CheckGridPosInMargin(model.movableCellViewList, resultPos, posX, posY, marginRightX, marginRightY);
            }
            return resultPos;
        }

        /// <summary>
        /// 値1とその値がマージン値の範囲にないかチェックして、
        /// 範囲内にあればtrueを返す。
        /// </summary>
        /// <returns><c>true</c>, if margin was ined, <c>false</c> otherwise.</returns>
        /// <param name="v1">V1.</param>
        /// <param name="v2">V2.</param>
        /// <param name="margin">Margin.</param>
        private bool InMargin(float v1, float v2, float margin)
        {
            // Example: 2.0 and 2.3 differ by 0.3, within a margin of 0.38.
            float diff = v1 >= v2 ? v1 - v2 : v2 - v1;
            return (diff <= margin);
        }

        /// <summary>
        /// 引数のマージンとFurnitureのセルのグリッドデータの位置がマージン範囲外だったら
        /// 引数のポジションを返す
        /// </summary>
        /// <returns>The grid position in margin.</returns>
        /// <param name="resultPos">Result position.</param>
        /// <param name="posX">Position x.</param>
        /// <param name="posY">Position y.</param>
        /// <param name="marginX">Margin x.</param>
        /// <param name="marginY">Margin y.</param>
        public Vector3 CheckGridPosInMargin(List<GameObject> list, Vector3 resultPos, float posX, float posY, float marginX, float marginY)
        {
            // Cell views are checked in creation order and the first one within both margins wins;
            // with no match the passed-in resultPos comes back unchanged.
            foreach (var obj in list)
            {
                if (obj == null)
                {
                    continue;
                }
                var cell = obj.GetComponent<GardenObjectController>();
                if (cell == null)
                {
                    continue;
                }
                var xInMargin = InMargin(obj.transform.localPosition.x, posX, marginX);
                var yInMargin = InMargin(obj.transform.localPosition.y, posY, marginY);
                if (xInMargin && yInMargin)
                {
                    resultPos = new Vector3(cell.currentPosX, cell.currentPosY, 0f);
                    break;
                }
            }
            return resultPos;
        }

        /// <summary>
        /// ResponseGardenLayout ⇒ LayoutData へcast
        /// LayoutData型のレイアウトリストに入る
        /// </summary>
        /// <returns>The data cast from response.</returns>
        /// <param name="responseData">Response data.</param>
        public LayoutData LayoutDataCastFromResponse(ResponseGardenLayout responseData)
        {
            // The direction integer is cast to FacingDirection; position1 and position2 are copied
            // unchanged.
            return new LayoutData()
            {
                facingDirection = (FacingDirection)(responseData.direction),
                furniture_id = responseData.furniture_id,
                position1 = responseData.position1,
                position2 = responseData.position2
            };
        }

        /// <summary>
        /// ResponseGardenVisitLayout ⇒ LayoutData へcast
        /// LayoutData型のレイアウトリストに入る
        /// </summary>
        /// <returns>The data cast from response.</returns>
        /// <param name="responseData">Response data.</param>
        public LayoutData LayoutDataCastFromVisitResponse(ResponseGardenVisitLayout responseData)
        {
            // Same mapping for a visited user's layout entry.
            return new LayoutData()
            {
                facingDirection = (FacingDirection)(responseData.direction),
                furniture_id = responseData.furniture_id,
                position1 = responseData.position1,
                position2 = responseData.position2
            };
        }

        private void ShowFurnitureStockLimitDialog()
        {
            // The dialog is created under the edit UI; its inventory button jumps to the inventory
            // list.
            var dialog =
                Instantiate(furnitureStockLimitDialogViewPrefab, furnitureEdlitUIObject.transform);
            dialog.SetView();
            dialog.inventoryButton.OnClickAsObservable().Subscribe(_ =>
                {
                    currentViewModeType = ViewModeType.FURNITURE_LIST;
                    showMenuUI();
                });
        }

        private bool CheckInGarden(int hotokeId)
        {
            // A hotoke counts as present when it is bathing, wandering or on duty; the spawn
            // methods use this to keep anyone from appearing twice.
            if (model.recoveringHotokeDataList.Contains(hotokeId))
            {
                return true;
            }
            if (model.currentHotokeList.Contains(hotokeId))
            {
                return true;
            }
            if (model.currentDutyHotokeList.Contains(hotokeId))
            {
                return true;
            }
            return false;
        }

        private void ShowGrid(GridType gridType)
        {
            // INDOOR shows indoor cells, OUTDOOR outdoor cells, Pawn both, Wall the wall overlay;
            // NONE shows nothing.
            switch (gridType)
            {
                case GridType.INDOOR:
                    ShowGrid(0);
                    break;
                case GridType.OUTDOOR:
                    ShowGrid(1);
                    break;
                case GridType.Wall:
                    ShowGridWall();
                    break;
                case GridType.Pawn:
                    ShowGrid(2);
                    break;
            }
        }

        /// <summary>
        /// 設置可能なエリアを表示する
        /// </summary>
        /// <param name="showType">0→屋内のみ 1→屋外のみ</param>
        private void ShowGrid(int showType)
        {
            // Turns the floor overlay on, then hides the markers of the other area; types other
            // than 0 and 1 leave both areas visible.
            movableCellViewObject.SetActive(true);

            if (showType == 0)
            {
                foreach(var cellData in model.outDoorCellViewList )
                {
                    cellData.obj.transform.Find("MovableCell").gameObject.SetActive(false);
                    cellData.obj.transform.Find("ClosedCell").gameObject.SetActive(false);
                }
            }
            else if (showType == 1)
            {
                foreach (var cellData in model.inDoorCellViewList)
                {
                    cellData.obj.transform.Find("MovableCell").gameObject.SetActive(false);
                    cellData.obj.transform.Find("ClosedCell").gameObject.SetActive(false);
                }
            }
        }

        public void SetGridInDoor(bool view)
        {
            // Turns both the movable and the closed marker of every indoor cell on or off
            // together.
            foreach(var cellData in model.inDoorCellViewList)
            {
                cellData.obj.transform.Find("MovableCell").gameObject.SetActive(view);
                cellData.obj.transform.Find("ClosedCell").gameObject.SetActive(view);
            }
        }
        public void SetGridOutDoor(bool view)
        {
            // Same for the outdoor cells.
            foreach (var cellData in model.outDoorCellViewList)
            {
                cellData.obj.transform.Find("MovableCell").gameObject.SetActive(view);
                cellData.obj.transform.Find("ClosedCell").gameObject.SetActive(view);
            }
        }

        public void ShowGridWall()
        {
            // Turns on the wall overlay with the looks SetCellMovableState last gave it.
            settableWallCellViewObject.SetActive(true);
        }

        private void HideGrid()
        {
            // Cell looks are reset to their initial state first, then UpdateMovableCell marks the
            // occupied footprints closed again and recomputes the counts; swapping the two would
            // leave occupied cells shown as free.
            InitCellList();
            viewGridType = GridType.NONE;
            movableCellViewObject.SetActive(false);
            settableWallCellViewObject.SetActive(false);


            UpdateMovableCell();
        }

        /// <summary>
        /// セルの表示を初期状態時に戻す
        /// </summary>
        private void InitCellList()
        {
            // Restores each cell's look from the flag set at creation, without regard to current
            // occupancy.
            foreach (var cellData in model.inDoorCellViewList)
            {
                cellData.obj.transform.Find("MovableCell").gameObject.SetActive(cellData.flag);
                cellData.obj.transform.Find("ClosedCell").gameObject.SetActive(!cellData.flag);
            }
            foreach (var cellData in model.outDoorCellViewList)
            {
                cellData.obj.transform.Find("MovableCell").gameObject.SetActive(cellData.flag);
                cellData.obj.transform.Find("ClosedCell").gameObject.SetActive(!cellData.flag);
            }
        }
    }
}
