/*
 * Shows one character on its own screen, where the user can zoom it with buttons and drag it with
 * the pointer. SetView must run first as a coroutine. It sets the element badge and puts both
 * canvases in camera space over the main camera, with the UI canvas drawn above the character
 * canvas. It then builds the character through SetImage and wires the zoom buttons and pointer
 * streams. SetImage stores the created object in character, which the zoom and drag handlers scale
 * and move. Back runs EndAction and then destroys the whole view.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class CharaZoomView : MonoBehaviour
    {
        [SerializeField]
        private Sprite[] ElementSprites;

        [SerializeField]
        private Transform Live2DCharaAnchor;

        [SerializeField]
        private Transform StillImageAnchor;

        [SerializeField]
        private Image ElementImage;

        [SerializeField]
        private Button ZoomInButton;

        [SerializeField]
        private Button ZoomOutbutton;

        [SerializeField]
        private Button BackButton;

        [SerializeField]
        private Live2DCharacter Live2DCharacter;

        [SerializeField]
        private Image CharaImage;

        [SerializeField]
        private Canvas CharaCanvas;

        [SerializeField]
        private Canvas UICanvas;

        public Action EndAction;

        /// <summary>
        /// Set by SetView before SetImage runs, because the Live2D branch reads the hotoke id from
        /// it.
        /// </summary>
        private AlbumHotokeData data;

        private GameObject character;

        /// <summary>
        /// Net number of zoom-in steps, kept between 0 and 6.
        /// </summary>
        private int ZoomCount;

        private Camera camera;

        /// <summary>
        /// True from a mouse-button press until its release, and read by the drag stream every
        /// frame.
        /// </summary>
        private bool isDragging;
        public  IEnumerator SetView(AlbumHotokeData data, HotokeAlbumView.ImageData imageData)
        {
            this.data = data;
            ZoomCount = 0;
            // element is 1-based, so element 1 picks ElementSprites[0]. It must lie between 1 and
            // the array length.
            ElementImage.sprite = ElementSprites[data.master.element - 1];
            CharaCanvas.overrideSorting = true;
            // Order 92 keeps the character below the UI canvas at 93, so the buttons stay
            // clickable over it.
            CharaCanvas.sortingOrder = 92;
            CharaCanvas.renderMode = RenderMode.ScreenSpaceCamera;
            CharaCanvas.worldCamera = SingletonMonoBehaviour<CameraSystemManager>.Instance.mainCamera;
            UICanvas.overrideSorting = true;
            UICanvas.sortingOrder = 93;
            UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
            UICanvas.worldCamera = SingletonMonoBehaviour<CameraSystemManager>.Instance.mainCamera;
            BackButton.onClick.AddListener(OnBackButtonClicked);
            BackButton.SetPlaySE(SeId.ID_00002_CANCEL);
            // The zoom listeners are added only after this completes, so character is already set
            // whenever they can fire.
            yield return SetImage(imageData);
            ZoomInButton.onClick.AddListener(delegate
            {
                OnZoomInButtonClicked();
            });
            ZoomInButton.SetPlaySE(SeId.ID_00003_SELECT);
            ZoomOutbutton.onClick.AddListener(delegate
            {
                OnZoomOutButtonClicked();
            });
            ZoomOutbutton.SetPlaySE(SeId.ID_00003_SELECT);
            // This camera, found by name, converts drag positions from screen to world space.
            GameObject cameraObj = GameObject.Find("Main UI Camera");
            camera = cameraObj.GetComponent<UnityEngine.Camera>();
            // The three pointer streams are disposed together with this view when Back destroys
            // it.
            MainThreadDispatcher.UpdateAsObservable().Where((UniRx.Unit _) => Input.GetMouseButtonDown(0)).Subscribe(delegate
            {
                isDragging = true;
            })
                .AddTo(this);
            MainThreadDispatcher.UpdateAsObservable().Where((UniRx.Unit _) => Input.GetMouseButtonUp(0) && isDragging).Subscribe(delegate
            {
                isDragging = false;
            })
                .AddTo(this);
            // Each frame emits zero when not dragging, and the pointer position otherwise.
            // Unchanged frames are dropped, and Buffer(2,1) pairs each value with the one before
            // it. Pairs that touch zero mark a drag's start or end and are skipped, so the
            // character never jumps from the origin. The result is the previous world point minus
            // the current one.
            MainThreadDispatcher.UpdateAsObservable().Select((UniRx.Unit _) => (!isDragging) ? Vector3.zero : InputUtil.GetPointerPosition()).DistinctUntilChanged()
                .Buffer(2, 1)
                .Where((IList<Vector3> a) => (a.First() != Vector3.zero) && (a.Last() != Vector3.zero))
                .Select((IList<Vector3> mousePosition) => camera.ScreenToWorldPoint(mousePosition.First()) - camera.ScreenToWorldPoint(mousePosition.Last()))
                .Subscribe(delegate(Vector3 a)
                {
                    SetCharaPosition(a);
                })
                .AddTo(this);
        }

        /// <summary>
        /// Subtracts the delta, so the character follows the pointer, and clamps x to [-10, 10] and
        /// y to [-8, 8] world units while keeping z. For example, x at 9.5 with move.x of -1 gives
        /// 10.5, which is clamped to 10.
        /// </summary>
        private void SetCharaPosition(Vector3 move)
        {
            if (character != null)
            {
                character.gameObject.transform.position = new Vector3(Mathf.Clamp(character.gameObject.transform.position.x - move.x, -10f, 10f), Mathf.Clamp(character.gameObject.transform.position.y - move.y, -8f, 8f), character.gameObject.transform.position.z);
            }
        }

        /// <summary>
        /// The Live2D branch waits for the prefab clone to initialise and build the character
        /// before giving it the character canvas's sorting order. The other types clone the
        /// still-image prefab and copy the sprite from imageData.obj's Image.
        /// </summary>
        public  IEnumerator SetImage(HotokeAlbumView.ImageData imageData)
        {
            if (imageData.imageType == CharacterImageType.Live2D)
            {
                Live2DCharacter chara = UnityEngine.Object.Instantiate(Live2DCharacter, Live2DCharaAnchor);
                yield return chara.Initialize();
                yield return chara.CreateCharacter(data.hotoke.hotoke_id, 55f);
                chara.SetSortingOrder(CharaCanvas.sortingOrder);
                chara.SetCharaTouchAction(delegate
                {
                    Debug.Log("CharacterTouch");
                });
                character = chara.gameObject;
            }
            else
            {
                Image image = UnityEngine.Object.Instantiate(CharaImage, StillImageAnchor);
                image.sprite = imageData.obj.GetComponent<Image>().sprite;
                image.SetNativeSize();
                // Image types not listed here keep the clone's own scale and position.
                switch (imageData.imageType)
                {
                    case CharacterImageType.Back:
                        image.transform.localScale = Vector3.one * 0.68f;
                        image.transform.localPosition = new Vector3(0f, 70f, 0f);
                        break;
                    case CharacterImageType.Battle:
                        image.transform.localScale = Vector3.one * 0.32f;
                        image.transform.localPosition = new Vector3(0f, 30f, 0f);
                        break;
                    case CharacterImageType.BattleDamage:
                        image.transform.localScale = Vector3.one * 0.32f;
                        image.transform.localPosition = new Vector3(0f, 30f, 0f);
                        break;
                    case CharacterImageType.Duty:
                        image.transform.localScale = Vector3.one * 0.6f;
                        image.transform.localPosition = new Vector3(0f, 30f, 0f);
                        break;
                }
                character = image.gameObject;
            }
        }

        private void OnZoomInButtonClicked()
        {
            // Each step multiplies the scale by 1.1. At most 6 steps can be taken, so the limit is
            // about 1.77 times the start scale.
            if (ZoomCount < 6)
            {
                ZoomCount++;
                character.transform.localScale *= 1.1f;
            }
        }

        private void OnZoomOutButtonClicked()
        {
            // Zooming out only works while there are zoom-in steps to undo, so it never goes below
            // the starting step count.
            if (0 < ZoomCount)
            {
                ZoomCount--;
                character.transform.localScale *= 0.9f;
            }
        }

        private void OnBackButtonClicked()
        {
            // EndAction runs while the view still exists. DestroyImmediate then removes the view
            // together with its subscriptions.
            if (EndAction != null)
            {
                EndAction();
            }
            GameObject.DestroyImmediate(base.gameObject);
        }
    }
}
