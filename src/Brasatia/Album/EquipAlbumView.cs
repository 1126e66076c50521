/*
 * Shows the album detail screen for one equipment. Initialize downloads the album asset bundle;
 * SetView then fills the texts and rarity stars, places both canvases on the main camera, and
 * picks the artwork: equipment with a related character (hotoke_id above zero) downloads its still
 * bundles and shows a large image, and other equipment gets an instantiated icon. The awake tabs
 * call ChangeEquipImage, which stores the chosen state in setAwake so the zoom view opens on the
 * same artwork. The back button waits for a fade-out, stops voice playback, runs EndAction and
 * destroys the screen.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Sound;
using Brasatia.Helper;
using UnityEngine.U2D;
using UniRx;
using UniRx.Triggers;
using Brasatia.Partner;

namespace Brasatia.Album
{
    /// <summary>
    /// Pairs the server's album entry for one equipment, which carries its is_awakened flag, with
    /// its master row; the views read display data from master and the awakened state from equip.
    /// </summary>
    public class AlbumEquipData
    {
        public Brasatia.Protocol.Album.Get.ResponseAlbumGetEquip equip;
        public Brasatia.Common.Master.EquipMaster master;

        public AlbumEquipData(Brasatia.Protocol.Album.Get.ResponseAlbumGetEquip equip,
            Brasatia.Common.Master.EquipMaster master)
        {
            this.equip = equip;
            this.master = master;
        }
    }

    public class EquipAlbumView : MonoBehaviour
    {
        [SerializeField]
        private Text Alias;

        [SerializeField]
        private Text Name;

        [SerializeField]
        private GameObject FavoriteMark;

        //表示する素材によって表示させるイメージ
        [SerializeField]
        private List<CommonIconImage> RarityImages;

        [SerializeField]
        private Text RelatedCharaName;

        [SerializeField]
        private Text Description;

        // 覚醒前後を切り替えるためのラジオボタン
        [SerializeField]
        private GameObject AwakeTabGroup;
        [SerializeField]
        private Button AwakeBefore;
        [SerializeField]
        private Button AwakeAfter;

        enum AwakeType
        {
            NoAwake         = 0,    // 非覚醒
            Awake           = 1,    // 覚醒
        }

        [SerializeField]
        private Text ArtistName;

        [SerializeField]
        private Button ZoomViewButton;

        [SerializeField]
        private Button BackButton;

        //装備、レア度画像
        [SerializeField]
        private Transform IconAnchor;

        [SerializeField]
        private Image OnlyEquipImage;

        [SerializeField]
        private Image EquipImage;

        [SerializeField]
        private Image EquipImageFrame;

        [SerializeField]
        private Image EquipBackGround;

        [SerializeField]
        private AlbumEquipIcon AlbumEquipIconPref;

        [SerializeField]
        private EquipZoomView EquipZoomViewPref;

        [SerializeField]
        private Canvas CharaCanvas;

        [SerializeField]
        private Canvas UICanvas;

        private SpriteAtlas albumAtlas;
        private AlbumEquipIcon equipIcon;
        /// <summary>
        /// Set by SetView; the tab, zoom and image-change handlers all read it, so they must not
        /// run before SetView.
        /// </summary>
        private AlbumEquipData equipData;

        /// 装備を覚醒したかどうか
        private bool setAwake = false;

        //戻る時に実行するアクション
        public Action EndAction;

        /// <summary>
        /// Run before SetView: SetRarityIconSprite later loads its star sprites from the album
        /// bundle fetched here.
        /// </summary>
        public IEnumerator Initialize()
        {
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.ALBUM });
            yield return null;
        }

        public IEnumerator SetView(AlbumEquipData equipData)
        {
            this.equipData = equipData;
            // Every showing starts on the pre-awake artwork; ChangeEquipImage updates this when a
            // tab is pressed.
            setAwake = false;

            // 情報の更新
            Alias.text = equipData.master.alias;
            Name.text = equipData.master.name;

            FavoriteMark.SetActive(false);

            SetRarityImage(equipData.master.rarity);

            // With hotoke_id 0 the related-character label is left as it is.
            if (equipData.master.hotoke_id != 0)
            {
                var hotoke = MasterDataManager.Data.Hotoke.First(a => a.hotoke_id == equipData.master.hotoke_id);
                if (hotoke != null)
                {
                    RelatedCharaName.text = hotoke.name;
                }
            }

            Description.text = equipData.master.description;

            // Each tab swaps the large artwork, the tab states and the star sprites through
            // ChangeEquipImage.
            AwakeBefore.onClick.AddListener(() => { Debug.Log("awake before equip image"); ChangeEquipImage(false); });
            AwakeAfter.onClick.AddListener(() => { Debug.Log("awake after equip image"); ChangeEquipImage(true); });
            ArtistName.text = equipData.master.artist;

            ZoomViewButton.onClick.AddListener(OnZoomViewButtonClicked);
            BackButton.onClick.AddListener(OnBackButtonClicked);

            // Both canvases draw through the main camera with their own sorting; the UI canvas at
            // 95 renders over the character canvas at 94.
            CharaCanvas.overrideSorting = true;
            CharaCanvas.sortingOrder = 94;
            CharaCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            CharaCanvas.worldCamera = CameraSystemManager.Instance.mainCamera;

            UICanvas.overrideSorting = true;
            UICanvas.sortingOrder = 95;
            UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
            UICanvas.worldCamera = CameraSystemManager.Instance.mainCamera;

            // 装備の画像を変更する．
            var equipMaster = equipData.master;
            if (equipMaster.hotoke_id > 0)
            {
                //  アルバムから開くときの初期値は絆装備
                string[] assetsBundleNames;
                // For every rarity except 99 the still bundle name comes from character id,
                // equipment id and rarity; an awakened item also fetches the bundle for its
                // awakened image id, so the awake tab can switch artwork without another download.
                if (equipMaster.rarity != 99) // 神石以外
                {
                    assetsBundleNames = new[] { Brasatia.Helper.Jintsu.GetStillAssetBundleID(equipMaster.hotoke_id, equipMaster.equip_id, (EquipRarity)equipMaster.rarity) };
                    if (equipData.equip.is_awakened != 0)
                    {
                        var awakeEquipId = EquipData.GetEquipImageId(equipMaster.equip_id, true);
                        assetsBundleNames = assetsBundleNames.Concat(new[] { Brasatia.Helper.Jintsu.GetStillAssetBundleID(equipMaster.hotoke_id, awakeEquipId, (EquipRarity)equipMaster.rarity) }).ToArray();
                    }
                }
                else
                {
                    // Rarity 99 uses a bundle keyed only by character id, zero-padded to five
                    // digits: hotoke_id 42 passes 003_00042_0001 to AssetbundleID.STILL.
                    assetsBundleNames = new[] { AssetbundleID.STILL($"003_{equipMaster.hotoke_id.ToString().PadLeft(5, '0')}_0001") };
                }

                yield return AssetBundleManager.DownloadAssetBundles(assetsBundleNames);

                // Only rarity 3 and below gets the background image.
                if (equipMaster.rarity <= 3)
                {
                    EquipBackGround.gameObject.SetActive(true);
                }
                OnlyEquipImage.sprite = Brasatia.Helper.Jintsu.GetJintsuStillOrIconOrigin(equipMaster.hotoke_id, equipMaster.equip_id, (EquipRarity)equipMaster.rarity);

                EquipImage.gameObject.SetActive(false);
                EquipImageFrame.gameObject.SetActive(true);
            }
            else
            {
               // No related character: a standard icon under IconAnchor replaces the large
               // artwork.
               SetNormalEquipIcon();
            }

            SetChangeImageButton(false);

            yield return null;
        }
        
        private void SetRarityImage(int rarity)
        {
            // Hides every star, then shows one per rarity level capped at five: rarity 3 shows
            // stars 0 to 2, rarity 99 shows 0 to 4, and 0 or less shows none.
            RarityImages.ForEach(a => a.gameObject.SetActive(false));
            if (rarity >= 5)
            {
                rarity = 5;
            }
            for (var i = 0; i < rarity; i++)
            {
                RarityImages[i].gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// レアリティRのアイコン画像取得
        /// </summary>
        private void SetRarityIconSprite(bool isAwake)
        {
            // Every star slot, shown or hidden, is repointed at the album atlas with a sprite name
            // chosen by awake state, so the stars change look along with the artwork.
            var count = RarityImages.Count;
            for (int i = 0; i < count; i++)
            {
                RarityImages[i].assetBundleID = AssetbundleID.ALBUM;
                RarityImages[i].atlasName = "Album";
                RarityImages[i].fileName = isAwake ? "icon_reality_ex" : "icon_reality_jintsu";
                RarityImages[i].Load();
            }
        }

        /// <summary>
        /// Waits for the fade-out coroutine to complete, then stops any playing voice, lets the
        /// opener restore its screen through EndAction, and destroys this view at once.
        /// </summary>
        private void OnBackButtonClicked()
        {
            // fadeOut->全読み込みが終わったら実行される
            Observable.FromCoroutine(() => SceneSystemManager.TransitionSceneFadeOut(0.1f))
                .Subscribe(_ =>
                {
                    SoundManager.Stop(SoundType.VOICE);
                    EndAction?.Invoke();
                    DestroyImmediate(this.gameObject);
                });
        }

        private void OnZoomViewButtonClicked()
        {
            ShowEquipZoomView();
        }

        private void ShowEquipZoomView()
        {
            var zoomView = Instantiate(EquipZoomViewPref);
            zoomView.transform.localPosition = Vector3.zero;
            zoomView.transform.localScale = Vector3.one;
            HeaderManager.SetFrontUI(zoomView.gameObject);
            // Passes the current awake state so the zoom view opens on the artwork shown here.
            StartCoroutine(zoomView.SetView(equipData,setAwake));
        }

        /// 装備絵変更ボタンの「初期化処理」
        private void SetChangeImageButton(bool setAwake)
        {

            // 星3以下の時は切り替えない
            if (equipData.master.rarity <= 3)
            {
                // Rarity 3 and below has no awake artwork switch, so the tabs are hidden.
                AwakeTabGroup.SetActive(false);
            }
            else
            {
                AwakeTabGroup.SetActive(true);
                // Only an is_awakened value of exactly 1 enables switching; otherwise the tabs
                // stay visible but both are disabled.
                if (equipData.equip.is_awakened == 1)
                {
                    SetStateChangeImageButton(setAwake);
                }
                else{
                    ChangeImageButonOff();
                }
            }
        }

        /// 装備絵変更ボタンの「状態切り替え時の処理」
        private void SetStateChangeImageButton(bool isAwake)
        {
            SetRarityIconSprite(isAwake);
            // The tab for the state already shown is disabled and the other enabled: isAwake true
            // leaves only AwakeBefore clickable.
            AwakeBefore.interactable = isAwake;
            AwakeAfter.interactable = !isAwake;
        }

        /// <summary>
        /// Disables both tabs and sets the colour-tint transition so they show their disabled tint.
        /// </summary>
        public void ChangeImageButonOff()
        {
            AwakeBefore.interactable = false;
            AwakeAfter.interactable = false;
            AwakeBefore.transition = Selectable.Transition.ColorTint;
            AwakeAfter.transition = Selectable.Transition.ColorTint;
        }

        private void SetNormalEquipIcon()
        {
            // Builds the icon centered on IconAnchor at double scale, with its rarity frame and
            // rarity icon forced visible, and keeps it in equipIcon.
            var icon = Instantiate(AlbumEquipIconPref, IconAnchor);
            icon.transform.localPosition = Vector3.zero;
            icon.transform.localScale = Vector3.one * 2f;
            icon.Load(equipData.master, false,true);
            icon.SetRarityFrame(equipData.master, SIZE.M);
            // With the doubled scale, the 103 by 103 rect appears 206 by 206 in IconAnchor's
            // space.
            icon.GetComponent<RectTransform>().sizeDelta = new Vector2(103f, 103f);
            icon.rarityFlame.gameObject.SetActive(true);
            icon.SetRarityIcon(equipData.master, SIZE.M, true);
            icon.rarityImage.gameObject.SetActive(true);
            equipIcon = icon;
        }

        /// <summary>
        /// Tab handler: updates the tabs and star sprites, stores the state for the zoom view, then
        /// swaps the large image to the normal or awakened image id. The awakened sprite relies on
        /// the bundle SetView downloaded for awakened items.
        /// </summary>
        private void ChangeEquipImage(bool isAwake)
        {
            SetStateChangeImageButton(isAwake);

            setAwake = isAwake;
            var equipMaster = equipData.master;
            int id = EquipData.GetEquipImageId(equipMaster.equip_id, isAwake);
            OnlyEquipImage.sprite = Brasatia.Helper.Jintsu.GetJintsuStillOrIconOrigin(equipMaster.hotoke_id, id, (EquipRarity)equipMaster.rarity);
        }
    }
}
