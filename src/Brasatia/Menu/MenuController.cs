/*
 * Drives the main menu panel. MenuTable maps each MenuButtonType to its button object through
 * serialized key-value pairs. Initialize attaches the close button and one handler to each table
 * button. Each handler calls a public callback with the shared data object, plays the confirm
 * sound, changes scene or opens a popup, and then hides the menu. Showing or hiding the menu
 * through menuVisible refreshes the friends badge.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CalbeTia;
using CalbeTia.Object;
using CalbeTia.Manager;
using Brasatia.Datalink;
using Brasatia.Option;

namespace Brasatia.Menu
{
    /// <summary>
    /// GetButton requires each mapped GameObject to carry a Button component; GetComponent gives
    /// null otherwise.
    /// </summary>
    [System.Serializable]
    public class MenuTable : Serialize.TableBase<MenuButtonType, GameObject, MenuPair>
    {
        public Button GetButton(MenuButtonType type)
        {
            return GetTable()[type].GetComponent<Button>();
        }

        public GameObject GetGameObject(MenuButtonType type)
        {
            return GetTable()[type];
        }
    }

    /// <summary>
    /// Non-generic pair type used as the table's entry type.
    /// </summary>
    [System.Serializable]
    public class MenuPair : Serialize.KeyAndValue<MenuButtonType, GameObject>
    {
        public MenuPair(MenuButtonType key, GameObject value) : base(key, value) { }
    }

    public class MenuController : MonoBehaviour
    {

        [SerializeField] private DataLinkPopup datalinkPopupPref = null;
        /// <summary>
        /// Holds the most recent instance made from the prefab above, and is replaced on every
        /// Linkage click.
        /// </summary>
        [SerializeField] private DataLinkPopup datalinkPopup = null;

        [SerializeField] private OptionPopup optionPopupPref = null;
        /// <summary>
        /// Holds the most recent instance made from the prefab above, and is replaced on every
        /// Option click.
        /// </summary>
        [SerializeField] private OptionPopup optionPopup = null;

        [SerializeField] private Button _closeButton = null;
        [SerializeField] private MenuTable _menuTable = null;

        /// <summary>
        /// Passed unchanged to every callback; set through the data property.
        /// </summary>
        private object _data;

        /// <summary>
        /// Each callback starts as a no-op, so handlers call it without a null check.
        /// </summary>
        public System.Action<object> OnHomeButton = (_) => { };
        public System.Action<object> OnQuestButton = (_) => { };
        public System.Action<object> OnFormationButton = (_) => { };
        public System.Action<object> OnUpgradeButton = (_) => { };
        public System.Action<object> OnGardenButton = (_) => { };
        public System.Action<object> OnGachaButton = (_) => { };
        public System.Action<object> OnStoryButton = (_) => { };
        public System.Action<object> OnProfileButton = (_) => { };
        public System.Action<object> OnFriendsButton = (_) => { };
        public System.Action<object> OnInventoryButton = (_) => { };
        public System.Action<object> OnSceneryButton = (_) => { };
        public System.Action<object> OnTreasureButton = (_) => { };
        public System.Action<object> OnShopButton = (_) => { };
        public System.Action<object> OnOptionButton = (_) => { };
        public System.Action<object> OnLinkageButton = (_) => { };
        public System.Action<object> OnContactButton = (_) => { };
        public System.Action<object> OnTitleBackButton = (_) => { };

        public object data
        {
            set
            {
                _data = value;
            }
            get
            {
                return _data;
            }
        }

        /// <summary>
        /// The setter refreshes the badge on both show and hide, before changing active state. The
        /// getter reads activeSelf, so it can return true while a parent is inactive.
        /// </summary>
        public bool menuVisible
        {
            set
            {
                SetBadge();
                gameObject.SetActive(value);

            }
            get
            {
                return gameObject.activeSelf;
            }
        }

        /// <summary>
        /// Each call adds another listener to every button, so calling it twice makes one click run
        /// a handler twice.
        /// </summary>
        public void Initialize()
        {
            _closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
            // Closing only hides the menu; no callback runs and no scene changes.
            _closeButton.onClick.AddListener(() => { menuVisible = false; });

            _menuTable.GetButton(MenuButtonType.HOME).onClick.AddListener(OnClickHome);
            _menuTable.GetButton(MenuButtonType.QUEST).onClick.AddListener(OnClickQuest);
            _menuTable.GetButton(MenuButtonType.FORMATION).onClick.AddListener(OnClickFormation);
            _menuTable.GetButton(MenuButtonType.UPGRADE).onClick.AddListener(OnClickUpgrade);
            _menuTable.GetButton(MenuButtonType.GARDEN).onClick.AddListener(OnClickGarden);
            _menuTable.GetButton(MenuButtonType.GACHA).onClick.AddListener(OnClickGacha);
            _menuTable.GetButton(MenuButtonType.STORY).onClick.AddListener(OnClickStory);
            _menuTable.GetButton(MenuButtonType.PROFILE).onClick.AddListener(OnClickProfile);
            _menuTable.GetButton(MenuButtonType.FRIENDS).onClick.AddListener(OnClickFriends);
            _menuTable.GetButton(MenuButtonType.INVENTORY).onClick.AddListener(OnClickInventory);
            _menuTable.GetButton(MenuButtonType.SCENERY).onClick.AddListener(OnClickScenery);
            _menuTable.GetButton(MenuButtonType.TREASURE).onClick.AddListener(OnClickTreasure);
            _menuTable.GetButton(MenuButtonType.SHOP).onClick.AddListener(OnClickShop);
            _menuTable.GetButton(MenuButtonType.OPTION).onClick.AddListener(OnClickOption);
            _menuTable.GetButton(MenuButtonType.LINKAGE).onClick.AddListener(OnClickLinkage);
            _menuTable.GetButton(MenuButtonType.CONTACT).onClick.AddListener(OnClickContact);
            _menuTable.GetButton(MenuButtonType.TITLE_BACK).onClick.AddListener(OnClickTitleBack);

            // The contact button is hidden on WebGL or when the platform type is ANDROID_DMM.
            if (Application.platform == RuntimePlatform.WebGLPlayer ||
                Consts.CurrentPlatformType == PlatformType.ANDROID_DMM)
            {
                _menuTable.GetButton(MenuButtonType.CONTACT).gameObject.SetActive(false);
            }
        }

        private void OnClickHome()
        {
            // Handler order is callback, confirm sound, scene change request, then hide; the other
            // scene handlers follow the same order.
            OnHomeButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.HOME, false);
            menuVisible = false;
        }

        private void OnClickQuest()
        {
            OnQuestButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.QUEST, false);
            menuVisible = false;
        }

        private void OnClickFormation()
        {
            OnFormationButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.FORMATION, false);
            menuVisible = false;
        }

        private void OnClickUpgrade()
        {
            OnUpgradeButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.UPGRADE, false);
            menuVisible = false;
        }

        private void OnClickGarden()
        {
            OnGardenButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.GARDEN, false);
            menuVisible = false;
        }

        private void OnClickGacha()
        {
            OnGachaButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            // Gacha opens the GACHATOP scene.
            SceneSystemManager.ChangeScene(SceneID.GACHATOP, false);
            menuVisible = false;
        }

        private void OnClickStory()
        {
            OnStoryButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            //AlbumScene初期モードがStoryになるように設定
            Brasatia.ItemInventory.BrasatiaSceneArgument.processingType = ItemInventory.BrasatiaSceneArgument.ProcessingType.AlbumStory;
            SceneSystemManager.ChangeScene(SceneID.ALBUM, false);
            menuVisible = false;
        }

        private void OnClickProfile()
        {
            OnProfileButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.PROFILE, false);
            menuVisible = false;
        }

        private void OnClickFriends()
        {
            OnFriendsButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.FRIEND, false);
            menuVisible = false;
        }

        private void OnClickInventory()
        {
            OnInventoryButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.ITEMINVENTORY, false);
            menuVisible = false;
        }

        private void OnClickScenery()
        {
            OnSceneryButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.SCENERY, false);
            menuVisible = false;
        }

        private void OnClickTreasure()
        {
            OnTreasureButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            // Treasure also opens ALBUM but leaves processingType as it is, so the album opens in
            // whatever mode the field last held.
            SceneSystemManager.ChangeScene(SceneID.ALBUM, false);
            menuVisible = false;
        }

        private void OnClickShop()
        {
            OnShopButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.SHOP, false);
            menuVisible = false;
        }

        private void OnClickOption()
        {
            // Option and Linkage switch to the common formation BGM first, then open a popup in
            // place of changing scene.
            CalbeTia.Sound.SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION), 0f, 1f, null);
            OnOptionButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            CreateOptionPopup();
            menuVisible = false;
        }

        private void OnClickLinkage()
        {
            CalbeTia.Sound.SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION), 0f, 1f, null);
            OnLinkageButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            CreateDatalinkPopup();
            menuVisible = false;
        }

        private void OnClickContact()
        {
            OnContactButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);

            // If no popup is created, nothing is shown, but the menu still hides.
            var contactConfirmPopup = ContactConfirmPopup.CreatePopup();
            if (contactConfirmPopup != null)
            {
                HeaderManager.SetFrontUI(contactConfirmPopup.transform);
                // The popup is placed in the front UI before its setup coroutine starts; the
                // coroutine runs on the popup, so destroying the popup stops it.
                contactConfirmPopup.StartCoroutine(contactConfirmPopup.DoInitialize());
                contactConfirmPopup.visible = true;
            }
            menuVisible = false;
        }

        private void OnClickTitleBack()
        {
            OnTitleBackButton(_data);
            SoundConfigure.Play(SeId.ID_00001_CONFIRM, null);
            SceneSystemManager.ChangeScene(SceneID.BOOT, false);
            // Only this handler also hides the header.
            HeaderManager.controller.headerVisible = false;
            menuVisible = false;
        }

        private void CreateDatalinkPopup()
        {
            datalinkPopup = Instantiate(datalinkPopupPref);
            // The flag is set before Initialize, so that initialization sees the non-input mode.
            datalinkPopup.isDatalinkInput = false;
            HeaderManager.SetFrontUI(datalinkPopup.gameObject);
            // Zeroing both offsets makes the rect match its anchor area exactly after it is placed
            // under the front UI.
            datalinkPopup.gameObject.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            datalinkPopup.gameObject.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            datalinkPopup.Initialize();
        }

        private void CreateOptionPopup()
        {
            optionPopup = Instantiate(optionPopupPref);
            HeaderManager.SetFrontUI(optionPopup.gameObject);
            optionPopup.gameObject.GetComponent<RectTransform>().offsetMin = Vector2.zero;
            optionPopup.gameObject.GetComponent<RectTransform>().offsetMax = Vector2.zero;
            optionPopup.Initialize();
        }

        private void SetBadge()
        {
            // The FRIENDS button must carry a ButtonBadge; the badge shows whenever GameData
            // reports a new friend acceptance.
            var badge = _menuTable.GetButton(MenuButtonType.FRIENDS).GetComponent<ButtonBadge>();
            badge.visibleBadge = SingletonObject<GameData>.Instance.newFriendAccept;
        }
    }
}
