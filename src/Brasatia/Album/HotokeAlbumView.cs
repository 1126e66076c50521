/*
 * Shows the album page for one character: header texts, an element icon, a set of character images
 * cycled with arrow buttons, and three tab views for details, voices and related equipment.
 * SetView drives the whole setup while input is blocked. It builds the image flag list, reads the
 * character's image bits into releaseList, loads the images into imageList, and then selects the
 * first one. Arrow buttons, touches on the character and the page-point indicators all work
 * through imageIdx, which indexes imageList. The back button fades out, runs EndAction and
 * destroys this object.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Sound;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class HotokeAlbumView : MonoBehaviour
    {
        [SerializeField]
        Sprite[] ElementSprites;
        [SerializeField]
        Transform[] ImageAnchors;
        [SerializeField]
        Text Id;
        [SerializeField]
        Text Alias;
        [SerializeField]
        Text Name;
        [SerializeField]
        Image ElementImage;
        [SerializeField]
        Button ZoomViewButton;
        [SerializeField]
        Button BackButton;
        [SerializeField]
        Button LeftArrowButton;
        [SerializeField]
        Button RightArrowButton;
        [SerializeField]
        List<Image> ImagePoints;
        [SerializeField]
        CharaZoomView CharaZoomView;
        [SerializeField]
        Image CharaImage;
        [SerializeField]
        Live2DCharacter Live2DCharacter;
        [SerializeField]
        Canvas CharaCanvas;
        [SerializeField]
        Canvas UICanvas;
        [SerializeField]
        HotokeDetailTabView hotokeDetailTabView;
        [SerializeField]
        HotokeVoiceTabView hotokeVoiceTabView;
        [SerializeField]
        HotokeRelatedEquipTabView hotokeRelatedEquipTabView;
        [SerializeField]
        TabController Tab;
        [SerializeField]
        AlbumVoiceController albumVoiceController;
        /// <summary>
        /// Invoked after the back button's fade-out finishes, just before this object is destroyed.
        /// </summary>
        public System.Action EndAction;
        readonly Color selectedColor = Color.red;
        readonly Color notReleasedColor = Color.gray;
        AlbumHotokeData data;
        /// <summary>
        /// Index into imageList, not into ImageAnchors or ImagePoints. Skipped images make those
        /// indices differ.
        /// </summary>
        int imageIdx;
        /// <summary>
        /// Order matters: position i here matches releaseList[i] and the releaseList checks in
        /// SetImageList (1 back, 2 battle, 3 damage, 4 duty).
        /// </summary>
        List<HotokeListViewController.ImageFlag> imageFlagList;

        /// <summary>
        /// Pairs a loaded image object with its image type so the zoom view can tell what it was
        /// given.
        /// </summary>
        [Serializable]
        public class ImageData
        {
            public CharacterImageType imageType;
            public GameObject obj;
            public ImageData(CharacterImageType imageType, GameObject obj)
            {
                this.imageType = imageType;
                this.obj = obj;
            }
        }

        List<ImageData> imageList;

        /// <summary>
        /// One flag per entry of imageFlagList, true when the character's image_flag has that bit
        /// set.
        /// </summary>
        List<bool> releaseList;

        public IEnumerator Initialize()
        {
            yield return null;
        }
        public IEnumerator SetView(AlbumHotokeData data, List<AlbumEquipData> albumEquipList)
        {
            // Input stays blocked until the view and the voice tabs are fully set up at the end of
            // this coroutine.
            SceneSystemManager.SetInputBlocking(true);
            imageFlagList = new List<HotokeListViewController.ImageFlag>();
            imageFlagList.Add(HotokeListViewController.ImageFlag.IMAGE_FLAG_DEFAULT);
            imageFlagList.Add(HotokeListViewController.ImageFlag.IMAGE_FLAG_BACK);
            imageFlagList.Add(HotokeListViewController.ImageFlag.IMAGE_FLAG_BATTLE);
            imageFlagList.Add(HotokeListViewController.ImageFlag.IMAGE_FLAG_BATTLE_DAMAGE);
            imageFlagList.Add(HotokeListViewController.ImageFlag.IMAGE_FLAG_DUTY);

            yield return hotokeDetailTabView.Initialize();
            yield return hotokeVoiceTabView.Initialize();
            yield return hotokeRelatedEquipTabView.Initialize();
            this.data = data;
            // Pads the id to three digits, e.g. 7 becomes "007".
            Id.text = string.Format("{0:D3}", data.master.hotoke_id);
            Name.text = data.master.name;
            Alias.text = data.master.alias;
            // Element values start at 1, so element 1 uses ElementSprites[0].
            ElementImage.sprite = ElementSprites[data.master.element - 1];

            // The character canvas sorts at 1 and the UI canvas at 91, so buttons and texts draw
            // over the character images. Both render through the main camera.
            CharaCanvas.overrideSorting = true;
            CharaCanvas.sortingOrder = 1;
            CharaCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            CharaCanvas.worldCamera = CameraSystemManager.Instance.mainCamera;

            UICanvas.overrideSorting = true;
            UICanvas.sortingOrder = 91;
            UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
            UICanvas.worldCamera = CameraSystemManager.Instance.mainCamera;

            LeftArrowButton.onClick.AddListener(OnLeftArrowButtonClicked);
            LeftArrowButton.SetPlaySE(SeId.ID_00003_SELECT);
            RightArrowButton.onClick.AddListener(OnRightArrowButtonClicked);
            RightArrowButton.SetPlaySE(SeId.ID_00003_SELECT);
            BackButton.onClick.AddListener(OnBackButtonClicked);
            BackButton.SetPlaySE(SeId.ID_00002_CANCEL);
            ZoomViewButton.onClick.AddListener(OnZoomViewButtonClicked);
            ZoomViewButton.SetPlaySE(SeId.ID_00001_CONFIRM);

            // Must run before SetImageList, which reads releaseList. SetImagePoint must come after
            // SetImageList because it indexes imageList.
            SetReleaseList();
            yield return SetImageList();
            SetImagePoint();
            yield return hotokeDetailTabView.SetView(data);
            yield return hotokeVoiceTabView.SetView(data);
            yield return hotokeRelatedEquipTabView.SetView(data.master.hotoke_id, albumEquipList);
            // Finds the voice button for the new-acquisition line and clicks it through code, so
            // that line plays when the page opens. Any voice already playing is stopped first.
            var voiceButton = albumVoiceController.hotokeVoiceTabView.VoiceButtonList.Find(a => a.VoiceId == VoiceId.ID_07301_GACHA_NEW);

            if (voiceButton)
            {
                SoundManager.Stop(SoundType.VOICE);
                voiceButton.button.onClick.Invoke();
            }

            Tab.Initialize();
            SceneSystemManager.SetInputBlocking(false);
        }
        /// <summary>
        /// Always adds the Live2D character as entry 0. The back, battle, damage and duty images
        /// are added only when their releaseList flag is true, so imageList holds between one and
        /// five entries, in this fixed order.
        /// </summary>
        public IEnumerator SetImageList()
        {
            imageList = new List<ImageData>();
            var id = data.hotoke.hotoke_id;
            // Live2D
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.CHARACTER_LIVE2D(id) });
            // Entry 0 is added without checking releaseList[0].
            var chara = Instantiate(Live2DCharacter, ImageAnchors[0]);
            yield return chara.Initialize();
            float live2dSize = 45;
            yield return chara.CreateCharacter(id, live2dSize);
            // Touching the character acts like the left arrow and steps back one image.
            chara.SetCharaTouchAction(() => { LeftArrowButton.onClick.Invoke(); });
            // Gives the Live2D model the character canvas order (1), so the UI canvas still covers
            // it.
            chara.SetSortingOrder(CharaCanvas.sortingOrder);
            imageList.Add(new ImageData(CharacterImageType.Live2D, chara.gameObject));

            // battle
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.CHARACTER_BATTLE(id) });
            // 庭
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.CHARACTER_GARDEN(id) });

            // 後ろ姿
            if (releaseList[1])
            {
                var size = 0.5f;
                var offset = Vector3.zero;
                // Asset names pad the id to five digits, e.g. id 12 gives "back_character_00012".
                var image = GetNormalImage(AssetbundleID.CHARACTER_BATTLE(id), "back_character_" + string.Format("{0:D5}", id), ImageAnchors[1], offset, size);
                imageList.Add(new ImageData(CharacterImageType.Back, image.gameObject));
            }

            // 通常
            if (releaseList[2])
            {
                var size = 0.3f;
                var offset = Vector3.zero;
                var image = GetNormalImage(AssetbundleID.CHARACTER_BATTLE(id), "nomal_character_" + string.Format("{0:D5}", id), ImageAnchors[2], offset, size);
                imageList.Add(new ImageData(CharacterImageType.Battle, image.gameObject));
            }

            // ダメージ
            if (releaseList[3])
            {
                var size = 0.3f;
                var offset = Vector3.zero;
                var image = GetNormalImage(AssetbundleID.CHARACTER_BATTLE(id), "damage_character_" + string.Format("{0:D5}", id), ImageAnchors[3], offset, size);
                imageList.Add(new ImageData(CharacterImageType.BattleDamage, image.gameObject));
            }
            if (releaseList[4])
            {
                var size = 0.5f;
                var offset = Vector3.zero;
                // The duty image comes from the garden bundle. The battle-side images come from
                // the battle bundle.
                var fileName = "duty_clothing_" + string.Format("{0:D5}", id);
                var image = GetNormalImage(AssetbundleID.CHARACTER_GARDEN(id), fileName, ImageAnchors[4], offset, size);
                imageList.Add(new ImageData(CharacterImageType.Duty, image.gameObject));
            }
        }
        /// <summary>
        /// Returns true only for ids 11, 29 and 47.
        /// </summary>
        private bool IsCharacterResize(int id)
        {
            if (id == 11 || id == 29 || id == 47)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Clones the CharaImage template under the given anchor, places it at offset with uniform
        /// scale size, and loads its sprite from the bundle. The template must carry a Button,
        /// whose click steps back one image like the left arrow.
        /// </summary>
        private Image GetNormalImage(string assetBundleName, string assetName, Transform anchor, Vector3 offset, float size = 1)
        {
            var image = GameObject.Instantiate(CharaImage, anchor);
            image.transform.localPosition = offset;
            image.transform.localScale = Vector3.one * size;
            image.SetSpriteByAsset(assetBundleName, assetName);
            var button = image.gameObject.GetComponent<Button>();
            button.onClick.AddListener(() => { LeftArrowButton.onClick.Invoke(); });
            return image;
        }
        void SetReleaseList()
        {
            releaseList = GetActiveImageList();
        }
        /// <summary>
        /// Greys every point first. Points past imageList.Count are not touched afterwards and stay
        /// grey, which marks images that are not released.
        /// </summary>
        void SetImagePoint()
        {
            ImagePoints.ForEach(a => { a.color = notReleasedColor; });
            imageIdx = 0;
            ChangeImage();
        }
        void SetImage()
        {
            // Hides every image before showing the current one, so only one is ever visible.
            imageList.ForEach(a => { a.obj.gameObject.SetActive(false); });

            imageList[imageIdx].obj.SetActive(true);
        }
        /// <summary>
        /// Whitens the first imageList.Count points and colours the current one red. For example,
        /// with 3 images and imageIdx 1, points 0 and 2 are white, point 1 is red, and points 3 and
        /// 4 stay grey.
        /// </summary>
        void SelectedImagePoint()
        {
            for (var i = 0; i < imageList.Count; i++)
            {
                ImagePoints[i].color = Color.white;
            }
            ImagePoints[imageIdx].color = selectedColor;
        }
        void ChangeImage()
        {
            SelectedImagePoint();
            SetImage();
        }
        /// <summary>
        /// Steps back with wrap-around. With 3 images, index 0 becomes 2.
        /// </summary>
        void OnLeftArrowButtonClicked()
        {
            imageIdx--;

            if (imageIdx < 0)
            {
                imageIdx = imageList.Count - 1;
            }

            ChangeImage();
        }
        /// <summary>
        /// Steps forward with wrap-around. With 3 images, index 2 becomes 0.
        /// </summary>
        void OnRightArrowButtonClicked()
        {
            imageIdx++;

            if (imageIdx >= imageList.Count)
            {
                imageIdx = 0;
            }

            ChangeImage();
        }

        /// <summary>
        /// Blocks input during a 0.1 second fade-out. After that it stops any voice, runs
        /// EndAction, unblocks input and destroys the whole view.
        /// </summary>
        void OnBackButtonClicked()
        {
            SceneSystemManager.SetInputBlocking(true);
            Observable.FromCoroutine(() => SceneSystemManager.TransitionSceneFadeOut(0.1f), false)
                .Subscribe(_ =>
                {
                    SoundManager.Stop(SoundType.VOICE);
                    EndAction?.Invoke();
                    SceneSystemManager.SetInputBlocking(false);
                    DestroyImmediate(gameObject);
                }
                );
        }

        void OnZoomViewButtonClicked()
        {
            ShowCharaZoomView();
        }

        /// <summary>
        /// Opens a new zoom view in front of the UI and hands it the currently shown image.
        /// </summary>
        void ShowCharaZoomView()
        {

            var charaZoomView = GameObject.Instantiate(CharaZoomView);
            charaZoomView.transform.localPosition = Vector3.zero;
            charaZoomView.transform.localScale = Vector3.one;
            HeaderManager.SetFrontUI(charaZoomView.gameObject);
            StartCoroutine(charaZoomView.SetView(data, imageList[imageIdx]));
        }

        /// <summary>
        /// Returns null when data is not set. Otherwise it returns one bool per flag, in
        /// imageFlagList order, true when that bit of image_flag is set. For example, if only the
        /// DEFAULT and BATTLE bits are set, the result is [true, false, true, false, false].
        /// </summary>
        List<bool> GetActiveImageList()
        {
            if (data == null)
            {
                return null;
            }
            var activeList = new List<bool>();

            foreach (var imageFlag in imageFlagList)
            {
                var result = data.hotoke.image_flag & (int)imageFlag;

                activeList.Add(result != 0);
            }

            return activeList;
        }
        /// <summary>
        /// Downloads the character's sound bundle before playing its new-acquisition voice, because
        /// the clip comes from that bundle.
        /// </summary>
        IEnumerator PlayVoice()
        {
            var hotoke_id = data.hotoke.hotoke_id;
            // 入手時会話
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.CHARACTER_SOUNDS(hotoke_id) });
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(hotoke_id, VoiceId.ID_07301_GACHA_NEW));
        }
    }
}
