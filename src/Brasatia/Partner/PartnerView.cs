/*
 * Drives the partner screen, where the player picks a main Hotoke, a sub Hotoke and a favorite
 * Jintsu (equip). Initialize wraps GameData records in HotokeData and EquipData. It seeds each
 * sort list's selection from the user's partner_id, sub_partner_id and favorite equip, and
 * subscribes to each list's selection stream so that a tap goes to SelectedHotoke or
 * SelectedJintsu. ChangeModeView activates one sub-view, rewires the back button and refills the
 * matching list. SelectedHotoke loads a Live2D model under characterRoot in a coroutine while
 * input is blocked. ChangePartner and ChangeJintsu apply a choice to the icon marks, the decision
 * buttons and the cached home response.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Object;
using CalbeTia.Manager;
using Brasatia.Common;
using Live2D.Cubism.Framework.MouthMovement;
using UniRx;
using Brasatia.Common.Master;

namespace Brasatia.Partner
{
    /// <summary>
    /// The sort lists, views and buttons are dereferenced without null checks, so each one must be
    /// assigned in the inspector.
    /// </summary>
    public class PartnerView : ViewBase
    {
        [Header("Button")]
        public Button BackButton;                     //戻るボタン
        public Button FavoriteHotokeButton;           //お供えマークボタン
        public Button FavoriteJintsuButton;           //お供えマークボタン
        public Button MainPartnerButton;                //一人目のボタン
        public Button SubPartnerButton;                //二人目のボタン
        public Button JintsuPartnerButton;                //神通のボタン

        [Header("Partner")]
        public GameObject PartnerSettingView;              //設定画面
        public GameObject PartnerHotokeView;                //主人設定画面
        public GameObject PartnerSubHotokeView;                //下人設定画面
        public GameObject PartnerJintsuView;                //神通設定画面
        /// <summary>
        /// Detail panel for the selected Jintsu. It is hidden whenever no equip is selected, and
        /// its icon prefab is loaded the first time it is needed.
        /// </summary>
        public PartnerJintsu partnerJintsu;

        //設定画面用
        public Button HotokeDecisionButton;
        public Button SubHotokeDecisionButton;
        /// <summary>
        /// The Hotoke wrappers are built once in Initialize and shared by both Hotoke lists, while
        /// the equip wrappers are rebuilt from GameData each time JINTSU mode opens.
        /// </summary>
        List<HotokeData> hotokeDataList = new List<HotokeData>();
        List<EquipData> equipDataList = new List<EquipData>();
        public GameObject hotokeDetailPrefab;
        public GameObject equipDetailPrefab;
        /// <summary>
        /// Holds the loaded Live2D model, and SetSelectedHotokeData destroys its first child before
        /// the next model is instantiated.
        /// </summary>
        public Transform characterRoot;
        public GameObject character;

        public PartnerSettingView partnerSettingView;
        /// <summary>
        /// The main and sub lists share one type and one data list, so every Hotoke helper takes
        /// the list as a parameter and one code path serves both.
        /// </summary>
        public HotokeSortBase hotokeSortBase;
        public HotokeSortBase subHotokeSortBase;
        public EquipSortBase equipSortBase;

        private Coroutine HotokeCreateCoroutine;

        /// <summary>
        /// Its audio source is given to each loaded model's CubismAudioMouthInput, so the model's
        /// mouth follows the sound played through that source.
        /// </summary>
        public LipSyncManager lipSyncManager;

        protected override IEnumerator Initialize()
        {
            lipSyncManager.Initialize();
            //---- 共通初期化処理 ----
            hotokeSortBase.Initialize();
            subHotokeSortBase.Initialize();
            equipSortBase.Initialize();

            hotokeDataList.AddRange(SingletonObject<GameData>.Instance.hotoke.Select(a => { return new HotokeData(a); }).ToList());
            equipDataList.AddRange(SingletonObject<GameData>.Instance.equip.Select(a => { return new EquipData(a); }).ToList());

            // The starting selections come from the cached home response: partner_id for the main
            // list, sub_partner_id for the sub list and IsFavoriteEquipData for the equip list.
            // ChangeModeView repeats this reset on every mode switch.
            var hotokeData = new HotokeData(HotokeData.GetUserHotoke(SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id));
            hotokeSortBase.selectedHotokeData = hotokeData;
            var subHotokeData = new HotokeData(HotokeData.GetUserHotoke(SingletonObject<GameData>.Instance.responseHomeFirst.user.sub_partner_id));
            subHotokeSortBase.selectedHotokeData = subHotokeData;
            equipSortBase.selectedEquipData = EquipData.IsFavoriteEquipData;

            // Subscriptions are made after the lists are initialized, so that each later tap goes
            // to the shared selection handlers with its own list.
            hotokeSortBase.isSelectedHotoke.Subscribe(a =>
            {
                SelectedHotoke(a, hotokeSortBase);
            });
            subHotokeSortBase.isSelectedHotoke.Subscribe(a =>
            {
                SelectedHotoke(a, subHotokeSortBase);
            });
            equipSortBase.selectedEquip.Subscribe(a =>
            {
                SelectedJintsu(a);
            });
            yield return null;
        }

        protected override void Release()
        {
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        /// <summary>
        /// Resets the list's selection stream to null. It then marks as partner and as selected
        /// only the icon whose HotokeID matches selectedHotokeData, and loads that Hotoke's model.
        /// If the selection is null or nothing matches, every icon is cleared and SelectedHotoke
        /// hides PartnerObject.
        /// </summary>
        public void InitHotokeList(HotokeSortBase sortBase)
        {
            int hotokeCount = SingletonObject<GameData>.Instance.hotoke.Count;
            int loopMax = sortBase.elementBuffer.Count;
            sortBase.isSelectedHotoke.Value = null;
            for (int i = 0; i < loopMax; i++)
            {
                var icon = sortBase.elementBuffer[i].hotokeIconImage;
                bool isMatch = IsMachingHotokeID(icon.hotokeData, sortBase.selectedHotokeData);
                icon.IsPartner(isMatch);
                icon.Select(isMatch);
            }
            SelectedHotoke(sortBase.selectedHotokeData, sortBase);
        }

        /// <summary>
        /// Treats a null wrapper or null inner data on either side as no match, so an unset
        /// selection highlights nothing.
        /// </summary>
        bool IsMachingHotokeID(HotokeData data1, HotokeData data2)
        {
            if (data1 == null || data1.data == null || data2 == null || data2.data == null)
            {
                return false;
            }
            return data1.HotokeID == data2.HotokeID;
        }

        /// <summary>
        /// Hides the detail panel, then reselects the icon whose SerialID equals the current
        /// selection, which shows the panel again. It also attaches a long-press handler to each
        /// element that opens an EquipDetailPopUp.
        /// </summary>
        void InitJintsuList()
        {
            partnerJintsu.gameObject.SetActive(false);
            int equipCount = SingletonObject<GameData>.Instance.equip.Count;
            int loopMax = equipSortBase.elementBuffer.Count;
            for (int i = 0; i < loopMax; i++)
            {
                var icon = equipSortBase.elementBuffer[i].equipIconImage;
                // Captured for each element so that its long-press lambda opens the popup at that
                // element's own entry.
                var data = icon.equipData;
                bool isMatch = IsMachingEquipID(icon.equipData, equipSortBase.selectedEquipData);
                icon.Select(isMatch);
                if (isMatch)
                {
                    SelectedJintsu(icon.equipData);
                }

                //押している時の実装
                equipSortBase.elementBuffer[i].gameObject.AddComponent<UILongPress>();
                equipSortBase.elementBuffer[i].GetComponent<UILongPress>().OnLongPress = () =>
                {
                    EquipDetailPopUp detailtmp = GameObject.Instantiate(equipDetailPrefab).GetComponent<EquipDetailPopUp>();

                    // The popup receives the data of every element in buffer order, and
                    // selectIndex is the pressed element's position found by SerialID, so paging
                    // in the popup follows the on-screen order.
                    equipSortBase.elementBuffer.ForEach(a => detailtmp.list.Add(a.Data));
                    detailtmp.selectIndex = equipSortBase.elementBuffer.FindIndex(a => a.Data.SerialID == data.SerialID);
                    detailtmp.Initialize();
                    CalbeTia.Manager.HeaderManager.SetFrontUI(detailtmp.gameObject);

                    // Only CLOSE is handled, and AddTo ties the subscription to the popup's
                    // GameObject so that it ends when the popup is destroyed.
                    detailtmp.OnResult.Where(result => result == CommonPopup.Result.CLOSE).Subscribe(_ =>
                    {
                        foreach (var equip in detailtmp.list)
                        {
                            // Copies is_protected back from the GameData equip with the same
                            // serial_id, so the refreshed list shows the protection state held in
                            // GameData.
                            equip.data.is_protected = SingletonObject<GameData>.Instance.equip.First(e => e.serial_id == equip.SerialID).is_protected;
                        }
                        equipSortBase.UpdateElement(detailtmp.list);
                        //お気に入りの強調表示
                        if (equipSortBase.selectedEquipData != null)
                        {
                            SetFavoriteJintsuImage(equipSortBase.selectedEquipData);

                            var selectedElement = equipSortBase.elementBuffer.Find(e => e.Data.SerialID == equipSortBase.selectedEquipData.SerialID);
                            if (selectedElement != null)
                            {
                                selectedElement.Select(true);
                            }
                        }
                    }).AddTo(detailtmp.gameObject);
                };
            }


        }

        /// <summary>
        /// Matches on SerialID rather than EquipID, so two entries that share an EquipID but have
        /// different SerialIDs do not match.
        /// </summary>
        bool IsMachingEquipID(EquipData data1, EquipData data2)
        {
            if (data1 == null || data2 == null)
            {
                return false;
            }
            return data1.SerialID == data2.SerialID;
        }

        /// <summary>
        /// A null selection hides the list's PartnerObject right away; any other selection loads
        /// its model in a coroutine on this view.
        /// </summary>
        public void SelectedHotoke(HotokeData selectData, HotokeSortBase sortBase)
        {
            if (selectData == null || selectData.data == null)
            {
                sortBase.PartnerObject.SetActive(false);
                return;
            }
            StartCoroutine(SetSelectedHotokeData(selectData, sortBase));
        }

        IEnumerator SetSelectedHotokeData(HotokeData selectData, HotokeSortBase sortBase)
        {
            // Input stays blocked until the sound bundle is downloaded and PartnerObject is shown.
            SceneSystemManager.SetInputBlocking(true);
            if (HotokeCreateCoroutine != null)
            {
                StopCoroutine(HotokeCreateCoroutine);
            }

            if (characterRoot.childCount > 0)
            {
                // Destroy takes effect at the end of the frame, so the old model stays in the
                // hierarchy until then.
                UnityEngine.GameObject.Destroy(characterRoot.GetChild(0).gameObject);
            }


            SetButtonCheck(selectData);
            // Must run before loadLive2DPartner, because the loader reads
            // sortBase.selectedHotokeData, which this call sets to the matching list entry.
            UpdateHotokeDataList(selectData, sortBase);

            yield return loadLive2DPartner(sortBase);

            // The name is looked up in master data by HotokeID. getVerticalString puts one
            // character on each line, so a three-character name becomes three lines that each end
            // in a newline.
            var name = MasterDataManager.Data.Hotoke.First(a => a.hotoke_id == selectData.HotokeID).name;
            sortBase.PartnerObject.transform.Find("PartnerHotokeName").GetComponent<Text>().text = getVerticalString(name);

            string[] ids = new string[] { AssetbundleID.CHARACTER_SOUNDS(selectData.HotokeID) };
            // The character's sound bundle is fetched before the panel appears and input is
            // released.
            yield return AssetBundleManager.DownloadAssetBundles(ids);
            sortBase.PartnerObject.SetActive(true);
            SceneSystemManager.SetInputBlocking(false);
        }

        /// <summary>
        /// Loads the Hotoke held in sortBase.selectedHotokeData, not the data that was tapped. The
        /// prefab name is the ID padded with zeros to five digits, so HotokeID 42 gives
        /// 00042_prefab.
        /// </summary>
        IEnumerator loadLive2DPartner(HotokeSortBase sortBase)
        {
            int loadHotokeID = sortBase.selectedHotokeData.HotokeID;
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.CHARACTER_LIVE2D(loadHotokeID) });
            string id = string.Format("{0:D5}_prefab", loadHotokeID);
            GameObject prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.CHARACTER_LIVE2D(loadHotokeID), id);
            character = GameObject.Instantiate(prefab);
            // Layer 5 is Unity's built-in UI layer.
            character.SetLayerRecursively(5);
            character.GetComponent<CubismAudioMouthInput>().AudioInput = lipSyncManager.source;
            character.GetComponent<Animator>().SetInteger("faceMode", 7);
            character.transform.SetParent(characterRoot);
            character.transform.localPosition = Vector3.zero;
            character.transform.localScale = new Vector3(10, 10, 10);
        }

        /// <summary>
        /// Both decision buttons always share one state. If the Hotoke is already the main or the
        /// sub partner, both are disabled and show the done sprite; otherwise both are enabled and
        /// show the normal sprite. A null selection hides both button images.
        /// </summary>
        void SetButtonCheck(HotokeData selectData)
        {
            //自分が選択したメインか親密いくに関わらずボタンを灰色にする。
            if (selectData == null || selectData.data == null)
            {
                HotokeDecisionButton.gameObject.GetComponent<Image>().enabled = false;
                SubHotokeDecisionButton.gameObject.GetComponent<Image>().enabled = false;
                return;
            }

            HotokeDecisionButton.gameObject.GetComponent<Image>().enabled = true;
            SubHotokeDecisionButton.gameObject.GetComponent<Image>().enabled = true;
            if (selectData.HotokeID == SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id
                || selectData.HotokeID == SingletonObject<GameData>.Instance.responseHomeFirst.user.sub_partner_id)
            {
                HotokeDecisionButton.enabled = false;
                HotokeDecisionButton.image.SetSpriteByAsset(AssetbundleID.PARTNER, "configuration_btn_mdl_done", "Partner");
                SubHotokeDecisionButton.enabled = false;
                SubHotokeDecisionButton.image.SetSpriteByAsset(AssetbundleID.PARTNER, "configuration_btn_mdl_done", "Partner");
            }
            else
            {
                HotokeDecisionButton.enabled = true;
                HotokeDecisionButton.image.SetSpriteByAsset(AssetbundleID.PARTNER, "configuration_btn_mdl", "Partner");
                SubHotokeDecisionButton.enabled = true;
                SubHotokeDecisionButton.image.SetSpriteByAsset(AssetbundleID.PARTNER, "configuration_btn_mdl", "Partner");
            }
        }

        public void SelectedJintsu(EquipData selectEquip)
        {
            // The choice is stored first, because SetFavoriteJintsuImage and UpdateJintsuDataList
            // read it from equipSortBase.
            equipSortBase.selectedEquipData = selectEquip;

            if (selectEquip == null)
            {
                partnerJintsu.gameObject.SetActive(false);
                return;
            }

            // The icon prefab is loaded from the common bundle once and cached on partnerJintsu.
            if (this.partnerJintsu.equipIconPref == null)
            {
                GameObject prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "EquipIconPrefab");
                this.partnerJintsu.equipIconPref = prefab.GetComponent<Brasatia.Common.EquipIcon>();
            }
            // The decision button can be pressed only when the pick differs from
            // favorite_equip_serial_id, so picking the current favorite disables it.
            this.partnerJintsu.jintsuDecisionButton.interactable = selectEquip.SerialID != SingletonObject<GameData>.Instance.responseHomeFirst.user.favorite_equip_serial_id;
            partnerJintsu.gameObject.SetActive(true);
            partnerJintsu.SetStatusText(selectEquip);

            partnerJintsu.gameObject.SetActive(equipSortBase.selectedEquipData != null);
            UpdateJintsuDataList(selectEquip);
            SetFavoriteJintsuImage(selectEquip);
        }

        /// <summary>
        /// 神通のアイコン・名前を設定する。
        /// 外部から呼び出す場合はSelectJintsuを読んだほうがいいかも。
        /// </summary>
        public void SetFavoriteJintsuImage(EquipData data)
        {
            if (this.partnerJintsu.equipIconPref == null)
            {
                GameObject prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "EquipIconPrefab");
                this.partnerJintsu.equipIconPref = prefab.GetComponent<Brasatia.Common.EquipIcon>();
            }

            // The icon, rarity icon and frame come from the data argument, but the name comes from
            // the master entry of equipSortBase.selectedEquipData. Callers pass the selected equip
            // so the two agree.
            EquipMaster equipMaster = MasterDataManager.Data.Equip.First(a => a.equip_id == equipSortBase.selectedEquipData.EquipID);

            int id = EquipData.GetEquipImageId(data.EquipID, data.IsAwakeningImage);
            partnerJintsu.SetEquipIcon();
            partnerJintsu.equipIcon.Load(data);
            partnerJintsu.equipIcon.SetRarityIcon(data.data, SIZE.M);
            partnerJintsu.equipIcon.SetRarityFrame(data.data, SIZE.M);
            partnerJintsu.equipIcon.SimpleIconView();
            partnerJintsu.jintsuImageRect.sizeDelta = new Vector2(135, 135);
            partnerJintsu.jintsuNameText.text = equipMaster.name;
        }

        /// <summary>
        /// ボタン入力を入れたりした時に呼び出す。
        /// </summary>
        public void UpdateHotokeDataList(HotokeData hotokeData, HotokeSortBase sortBase)
        {
            // A null argument falls back to the list's current selection. On a match,
            // selectedHotokeData is replaced by the list's own instance, so the loader and button
            // code then use the element's data rather than the copy that was passed in.
            hotokeData = (hotokeData == null) ? sortBase.selectedHotokeData : hotokeData;
            int hotokeCount = sortBase.elementBuffer.Count;
            for (int i = 0; i < hotokeCount; i++)
            {
                var icon = sortBase.elementBuffer[i].hotokeIconImage;
                bool isMatch = IsMachingHotokeID(icon.hotokeData, hotokeData);
                if (isMatch)
                {
                    sortBase.selectedHotokeData = icon.hotokeData;
                }
                icon.Select(isMatch);
            }
        }
        private void UpdateJintsuDataList(EquipData equipData = null)
        {
            // The equip version of UpdateHotokeDataList. It matches by SerialID and replaces
            // selectedEquipData with the element's own instance, which ChangeJintsu's reference
            // comparison relies on.
            equipData = (equipData == null) ? equipSortBase.selectedEquipData : equipData;
            int equipCount = equipSortBase.elementBuffer.Count;
            for (int i = 0; i < equipCount; i++)
            {
                var icon = equipSortBase.elementBuffer[i].equipIconImage;
                bool isMatch = IsMachingEquipID(icon.equipData, equipData);
                if (isMatch)
                {
                    equipSortBase.selectedEquipData = icon.equipData;
                }
                icon.Select(isMatch);
            }
        }

        /// <summary>
        /// 任せた仕事「ボタンの設定」のわかりやすい奴。
        /// </summary>
        public void ChangeModeView(CURRENT_MODE mode)
        {
            bool isNone = mode == CURRENT_MODE.NONE;
            bool isBotoke = mode == CURRENT_MODE.HOTOKE;
            bool isSubBotoke = mode == CURRENT_MODE.SUB_HOTOKE;
            bool isJintsu = mode == CURRENT_MODE.JINTSU;

            string jintsButtonImageName = isBotoke ? "oshijintsuu_btn" : "oshijintsuu_btn_tap";
            string instableButtonImageName = isBotoke ? "oshibotoke_btn_tap" : "oshibotoke_btn";

            // Every mode switch resets all three selections to the user's saved partner, sub
            // partner and favorite equip, which discards picks that were never confirmed.
            var hotokeData = new HotokeData(HotokeData.GetUserHotoke(SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id));
            hotokeSortBase.selectedHotokeData = hotokeData;
            var subHotokeData = new HotokeData(HotokeData.GetUserHotoke(SingletonObject<GameData>.Instance.responseHomeFirst.user.sub_partner_id));
            subHotokeSortBase.selectedHotokeData = subHotokeData;
            equipSortBase.selectedEquipData = EquipData.IsFavoriteEquipData;

            this.PartnerSettingView.SetActive(isNone);
            this.PartnerHotokeView.SetActive(isBotoke);
            this.PartnerSubHotokeView.SetActive(isSubBotoke);
            this.PartnerJintsuView.SetActive(isJintsu);
            // The model root is visible only in the two Hotoke modes.
            this.characterRoot.gameObject.SetActive(isBotoke || isSubBotoke);

            // Listeners are cleared because this runs on every mode switch; otherwise each switch
            // would add another back action.
            this.BackButton.onClick.RemoveAllListeners();
            if (isNone)
            {
                //設定で戻るのはPartnerView
                this.BackButton.onClick.AddListener(() =>
                {
                    SceneSystemManager.ChangeScene(SceneID.HOME);
                });
                partnerSettingView.Initialize();
            }
            else
            {
                // From any sub-view, back returns to NONE, which initializes partnerSettingView
                // again.
                this.BackButton.onClick.AddListener(() =>
                {
                    this.ChangeModeView(CURRENT_MODE.NONE);
                });
            }

            // The list is refilled before InitHotokeList, which walks elementBuffer to place the
            // partner and selection marks.
            if (isBotoke)
            {
                hotokeSortBase.UpdateElement(hotokeDataList, true);
                InitHotokeList(hotokeSortBase);
            }
            if (isSubBotoke)
            {
                subHotokeSortBase.UpdateElement(hotokeDataList, true);
                InitHotokeList(subHotokeSortBase);
            }

            if (isJintsu)
            {
                // Rebuilt from GameData each time, so equip changes made since the last visit
                // appear in the list.
                equipDataList.Clear();
                equipDataList.AddRange(SingletonObject<GameData>.Instance.equip.Select(a => { return new EquipData(a); }).ToList());
                equipSortBase.UpdateElement(equipDataList, true);
                InitJintsuList();
            }
        }

        /// <summary>
        /// Marks as partner only the icon whose HotokeID equals selectedHotokeData and refreshes
        /// the decision buttons. Unlike the matching helpers, this needs selectedHotokeData and
        /// each icon's hotokeData to be non-null.
        /// </summary>
        public void ChangePartner(HotokeSortBase sortBase)
        {
            //かぶらないようにする
            int hotokeCount = sortBase.elementBuffer.Count;
            for (int i = 0; i < hotokeCount; i++)
            {
                var icon = sortBase.elementBuffer[i].hotokeIconImage;
                bool isPartner = (icon.hotokeData.HotokeID == sortBase.selectedHotokeData.HotokeID);
                icon.IsPartner(isPartner);
            }
            //ボタンの色
            SetButtonCheck(sortBase.selectedHotokeData);
        }
        /// <summary>
        /// Compares each icon to the selection by reference. It writes the chosen SerialID into the
        /// cached home response, so SelectedJintsu's check against favorite_equip_serial_id then
        /// disables the decision button.
        /// </summary>
        public void ChangeJintsu()
        {
            //アイコンの色
            int hotokeCount = equipSortBase.elementBuffer.Count;
            for (int i = 0; i < hotokeCount; i++)
            {
                var icon = equipSortBase.elementBuffer[i];
                bool isFavorite = icon.equipIconImage.equipData == equipSortBase.selectedEquipData;
                icon.equipIconImage.IsFavoriteEquip(isFavorite);
                equipSortBase.elementBuffer[i].Select(isFavorite);
            }
            if (equipSortBase.selectedEquipData != null)
            {
                SingletonObject<GameData>.Instance.responseHomeFirst.user.favorite_equip_serial_id
                   = equipSortBase.selectedEquipData.SerialID;
            }

            SelectedJintsu(equipSortBase.selectedEquipData);
        }
        /// <summary>
        /// An empty input gives an empty string.
        /// </summary>
        string getVerticalString(string baseStr)
        {
            var builer = new System.Text.StringBuilder();
            for (int i = 0; i < baseStr.Length; i++)
            {
                builer.Append(baseStr[i]);
                builer.Append("\n");
            }
            return builer.ToString();
        }
        /// <summary>
        /// Builds a rarity sprite name. At rarity 5 or above the blank pattern is dropped, and an m
        /// is added when the equip is awakened. For example, rarity 3 at SIZE.M with blank gives
        /// rare3_M_blank, and an awakened rarity 5 at M gives rare5m_M.
        /// </summary>
        string getIconAssetName(Brasatia.Protocol.DataFormat.UserData.UserEquip equip, SIZE size, bool isBlank)
        {
            string assetName = "rare{0}_{1}";
            if (isBlank) assetName = "rare{0}_{1}_{2}";

            EquipMaster equipMaster = MasterDataManager.Data.Equip.First(a => a.equip_id == equip.equip_id);
            if (equipMaster.rarity >= 5) assetName = "rare{0}_{1}";
            string awakenedStr = equipMaster.rarity.ToString();
            if (equipMaster.rarity >= 5 && System.Convert.ToBoolean(equip.is_awakened))
            {
                awakenedStr = equipMaster.rarity + "m";
            }
            string customSizeStr = size.ToString();
            string blankPostStr = isBlank ? "blank" : string.Empty;
            return string.Format(assetName, awakenedStr, customSizeStr, blankPostStr);
        }
        /// <summary>
        /// Joins the master rarity and the size name, so rarity 4 at SIZE.M gives
        /// jintsu_rare4_frame_M.
        /// </summary>
        string getFrameAssetName(Brasatia.Protocol.DataFormat.UserData.UserEquip equip, SIZE size)
        {
            string assetName = ("jintsu_rare{0}_frame_{1}");
            EquipMaster equipMaster = MasterDataManager.Data.Equip.First(a => a.equip_id == equip.equip_id);
            int rare = equipMaster.rarity;
            return string.Format(assetName, rare, size.ToString());
        }
    }

}
