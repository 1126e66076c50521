/*
 * Shows a zoomable, draggable copy of one enemy album image above the detail screen. SetView sets
 * up the canvases with the UI canvas at sorting order 92, wires the back and zoom buttons, builds
 * its own image through SetImage, and then subscribes three per-frame streams. In those streams, a
 * left press sets isDragging and a release clears it. The third stream turns successive pointer
 * positions into world-space deltas and passes them to SetCharaPosition. Every stream is tied to
 * this object with AddTo, so destroying the view on Back ends them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Album;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.Album
{
	/// <summary>
	/// 敵アルバム拡大View.
	/// </summary>
	public class EnemyZoomView : MonoBehaviour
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


		private AlbumEnemyData data;

		public Action EndAction;

		/// <summary>
		/// The image built by SetImage. Zoom and drag act on it, and it stays null until SetImage
		/// finishes.
		/// </summary>
		private GameObject character;

		/// <summary>
		/// Net number of zoom-in steps, kept between 0 and 6.
		/// </summary>
		private int ZoomCount;

		private Camera camera;

		private bool isDragging;

		public virtual IEnumerator SetView(AlbumEnemyData data, EnemyAlbumView.ImageData imageData)
		{
			this.data = data;
			this.ZoomCount = 0;
			CharaCanvas.renderMode = RenderMode.ScreenSpaceCamera;
			CharaCanvas.worldCamera = CameraSystemManager.Instance.mainCamera;

			UICanvas.overrideSorting = true;
			UICanvas.sortingOrder = 92;
			UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
			UICanvas.worldCamera = CameraSystemManager.Instance.mainCamera;

			//戻る
			this.BackButton.onClick.AddListener(new UnityAction(this.OnBackButtonClicked));
			this.BackButton.SetPlaySE(SeId.ID_00002_CANCEL);
			// SetImage must finish before the zoom listeners are added, because they scale the
			// object it creates.
			yield return this.SetImage(imageData);
			this.ZoomInButton.onClick.AddListener(delegate
			{
				this.OnZoomInButtonClicked();
			});
			this.ZoomInButton.SetPlaySE(SeId.ID_00003_SELECT);
			this.ZoomOutbutton.onClick.AddListener(delegate
			{
				this.OnZoomOutButtonClicked();
			});
			this.ZoomOutbutton.SetPlaySE(SeId.ID_00003_SELECT);

			// The camera is looked up by object name and used for screen-to-world conversion while
			// dragging. If no object has that name, GetComponent is called on null and throws.
			GameObject cameraObj = GameObject.Find("Main UI Camera");
			camera = cameraObj.GetComponent<Camera>();
			//左クリック検知
			MainThreadDispatcher.UpdateAsObservable()
								.Where(_ => Input.GetMouseButtonDown(0))
								.Subscribe(_ => isDragging = true)
								.AddTo(this);

			//左クリック終了検知
			MainThreadDispatcher.UpdateAsObservable()
								.Where(_ => Input.GetMouseButtonUp(0) && isDragging)
								.Subscribe(_ => isDragging = false)
								.AddTo(this);

			//マウス位置移動量計算
			MainThreadDispatcher.UpdateAsObservable()
								.Select(_ => isDragging ? InputUtil.GetPointerPosition() : Vector3.zero)
								.DistinctUntilChanged()
								.Buffer(2,1)
								.Where(a => a.First() != Vector3.zero && a.Last() != Vector3.zero)
								.Select(mousePosition => camera.ScreenToWorldPoint(mousePosition.First()) - camera.ScreenToWorldPoint(mousePosition.Last()))
								.Subscribe(a => SetCharaPosition(a))
								.AddTo(this);
		}

		/// <summary>
		/// While not dragging, the stream emits Vector3.zero, and pairs containing zero are
		/// dropped, so a new drag never jumps from a stale point. move is the previous world point
		/// minus the current one, so subtracting it moves the image with the pointer. For example,
		/// a pointer going from x=1 to x=3 gives move.x=-2, and an image at x=0 moves to x=2. x is
		/// clamped to ±10, y to ±8, and z is kept.
		/// </summary>
		private void SetCharaPosition(Vector3 move)
		{
			// Drag input that arrives before SetImage has assigned character is ignored.
			if(character != null)
			{
				character.gameObject.transform.position =
					new Vector3(
						Mathf.Clamp(character.gameObject.transform.position.x - move.x, -10f, 10f),
						Mathf.Clamp(character.gameObject.transform.position.y - move.y, -8f, 8f),
                        character.gameObject.transform.position.z);
			}
		}

		public IEnumerator SetImage(EnemyAlbumView.ImageData imageData)
		{
			// A Live2D entry gets a new model at size 55. Any other entry copies the sprite from
			// the passed object's Image component, which must exist.
			if (imageData.imageType == AlbumViewBase.ImageType.Live2DImage)
			{
				Live2DCharacter chara = UnityEngine.Object.Instantiate<Live2DCharacter>(this.Live2DCharacter, this.Live2DCharaAnchor);
				yield return chara.Initialize();
				yield return chara.CreateCharacter(int.Parse(data.enemy.image_id), 55f);
				chara.SetSortingOrder(CharaCanvas.sortingOrder);
				chara.SetCharaTouchAction(delegate
				{
					Debug.Log("CharacterTouch");
				});
				character = chara.gameObject;
			}
			else
			{
				Image still = UnityEngine.Object.Instantiate<Image>(this.CharaImage, this.StillImageAnchor);
				still.transform.localPosition = Vector3.zero;
				still.transform.localScale = Vector3.one * 0.33f;
				still.sprite = imageData.obj.GetComponent<Image>().sprite;
				// SetNativeSize sets the rect to the sprite's pixel size, and the 0.33 local scale
				// set above then shrinks it.
				still.SetNativeSize();
				character = still.gameObject;
			}
		}

		private void OnZoomInButtonClicked()
		{
			// Six steps of 1.1 give about 1.77 times the start scale. One step in followed by one
			// step out leaves 1.1 × 0.9 = 0.99 of the start.
			if (this.ZoomCount < 6)
			{
				this.ZoomCount++;
				character.transform.localScale *= 1.1f;
			}
		}

		private void OnZoomOutButtonClicked()
		{
			if (this.ZoomCount > 0)
			{
				this.ZoomCount--;
				character.transform.localScale *= 0.9f;
			}
		}

		/// <summary>
		/// 戻るボタンイベント
		/// </summary>
		private void OnBackButtonClicked()
		{
			// Unlike the detail screen, closing here runs EndAction and destroys the view at once,
			// without a fade.
			if (this.EndAction != null)
			{
				this.EndAction();
			}
			UnityEngine.Object.DestroyImmediate(base.gameObject);
		}
	}
}
