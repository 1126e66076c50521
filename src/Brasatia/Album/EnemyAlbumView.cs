/*
 * Shows the detail screen for one enemy album entry. SetView fills the text fields from the master
 * record, puts both canvases in screen-space-camera mode with the character canvas below the UI
 * canvas, wires the buttons, then builds a two-entry image list: a Live2D model first, then a
 * still battle image. The arrow buttons move imageIdx through that list, wrapping at both ends,
 * and ChangeImage recolours the page points and shows only the current entry. Zoom opens an
 * EnemyZoomView for the current entry. Back fades out, stops voices, runs EndAction and destroys
 * the screen. SetView must finish before the handlers run, because they read data and imageList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Sound;
using Brasatia.Album;
using Brasatia.Common.Master;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.Album
{
	/// <summary>
	/// 敵アルバム詳細画面.
	/// </summary>
	public class EnemyAlbumView : MonoBehaviour
	{
		public Sprite[] ElementSprites;

		public Text Alias;

		public Text Name;

		public Image ElementImage;

		public Text ElementName;

		public Text Description;

		public Text Voice;

		public Text Artist;

		public Transform Live2DCharaAnchor;

		public Transform StillImageAnchor;

		public Button ZoomViewButton;

		public Button BackButton;

		public Button LeftArrowButton;

		public Button RightArrowButton;

		public List<Image> ImagePoints;

		//拡大View
		public EnemyZoomView EnemyZoomView;

		public Image CharaImage;

		public Live2DCharacter Live2DCharacter;

		public Canvas CharaCanvas;

		public Canvas UICanvas;
		/// <summary>
		/// Runs after the fade-out on Back and before this object is destroyed.
		/// </summary>
		public Action EndAction;

		/// <summary>
		/// Kept so the zoom view can rebuild the same enemy's model.
		/// </summary>
		private AlbumEnemyData data;

		/// <summary>
		/// Shared index into imageList and ImagePoints.
		/// </summary>
		private int imageIdx;

		private List<ImageData> imageList;

		/// <summary>
		/// Holds one index per page point that is shown as available. Points past its count stay
		/// grey.
		/// </summary>
		private List<int> releaseList;

		[Serializable]
		public class ImageData
		{
			public AlbumViewBase.ImageType imageType;

			public GameObject obj;

			public ImageData(AlbumViewBase.ImageType imageType, GameObject obj)
			{
				this.imageType = imageType;
				this.obj = obj;
			}
		}

		private enum CharacterImageType
		{
			Live2D,
			Back
		}

		protected readonly Color selectedColor = Color.red;

		protected readonly Color notReleasedColor = Color.gray;

		public IEnumerator Initialize()
		{
			yield return null;
			yield break;
		}

		public IEnumerator SetView(AlbumEnemyData data)
		{
			this.data = data;
			//名前
			if (Name != null)
			{
				Name.text = data.master.name;
			}
			//別名
			if (Alias != null)
			{
				Alias.text = data.master.alias;
			}
			//属性アイコン
			if (ElementImage != null)
			{
				// Element values start at 1, so element 1 selects ElementSprites[0]. The array
				// needs one sprite for each element value.
				ElementImage.sprite = this.ElementSprites[data.master.element - 1];
			}
			//属性名
			if (ElementName != null)
			{
				ElementName.text = AlbumView.GetElementName(data.master.element);
			}
			if (Voice != null)
			{
				Voice.text = data.master.voice;
			}
			if (Artist != null)
			{
				Artist.text = data.master.artist;
			}

			// Order 1 for the character and 2 for the UI keeps the buttons drawn above the model.
			// SetImageList copies CharaCanvas.sortingOrder onto the Live2D model, so this must be
			// set first.
			CharaCanvas.overrideSorting = true;
			CharaCanvas.sortingOrder = 1;
			CharaCanvas.renderMode = RenderMode.ScreenSpaceCamera;
			CharaCanvas.worldCamera = CameraSystemManager.Instance.mainCamera;

			UICanvas.sortingOrder = 2;
			UICanvas.renderMode = RenderMode.ScreenSpaceCamera;
			UICanvas.worldCamera = CameraSystemManager.Instance.mainCamera;

			// Each SetView call adds one more listener to each button, so a button's handler runs
			// once per call that has been made.
			if (LeftArrowButton != null)
			{
				//左矢印
				LeftArrowButton.onClick.AddListener(new UnityAction(this.OnLeftArrowButtonClicked));
			}

			if (RightArrowButton != null)
			{
				//右矢印
				RightArrowButton.onClick.AddListener(new UnityAction(this.OnRightArrowButtonClicked));
			}

			//戻る
			BackButton.onClick.AddListener(new UnityAction(this.OnBackButtonClicked));

			if (ZoomViewButton != null)
			{
				ZoomViewButton.onClick.AddListener(new UnityAction(this.OnZoomViewButtonClicked));
			}


			// SetImageList must complete first, because SetImagePoint indexes imageList through
			// ChangeImage.
			yield return SetImageList();
			SetImagePoint();
			yield break;
		}

		/// <summary>
		/// Fixes the list order: index 0 is the Live2D model and index 1 is the still image.
		/// SetImagePoint and the arrow wrap-around rely on this order.
		/// </summary>
		public IEnumerator SetImageList()
		{
			//イメージリストAll
			this.imageList = new List<ImageData>();
			// image_id arrives as a string. A value that is not an integer makes int.Parse throw
			// before anything is downloaded.
			int id = int.Parse(data.enemy.image_id);
			// The Live2D bundle is downloaded before the model is instantiated, so CreateCharacter
			// can load it.
			yield return AssetBundleManager.DownloadAssetBundles(new string[]
			{
				AssetbundleID.CHARACTER_LIVE2D(id),
			}, false
			);
			Live2DCharacter chara = UnityEngine.Object.Instantiate<Live2DCharacter>(this.Live2DCharacter, this.Live2DCharaAnchor);
			yield return chara.Initialize();
			yield return chara.CreateCharacter(id, 50f);
			// Touching the model acts like pressing the left arrow. With two entries, this
			// switches to the still image.
			chara.SetCharaTouchAction(delegate
			{
				this.LeftArrowButton.onClick.Invoke();
			});
			chara.SetSortingOrder(CharaCanvas.sortingOrder);
			this.imageList.Add(new ImageData(AlbumViewBase.ImageType.Live2DImage, chara.gameObject));

			float size = 0.33f;
			Vector3 offset = Vector3.zero;
			// Builds the still asset name from the image id, the element and "_L". For example,
			// image_id "abc" with element 2 gives "abc_2_L".
			string image_id = this.data.master.image_id + "_" + this.data.master.element.ToString() + "_L";
			Image battleImage = GetNormalImage(AssetbundleID.BATTLE, image_id, "Enemy", StillImageAnchor, offset, size);
			this.imageList.Add(new ImageData(AlbumViewBase.ImageType.NormalImage, battleImage.gameObject));
			yield break;
		}

		/// <summary>
		/// Greys every point, marks indices 0 and 1 as available, and starts on the Live2D entry.
		/// ImagePoints must hold at least two images.
		/// </summary>
		private void SetImagePoint()
		{
			ImagePoints.ForEach(delegate (Image a)
			{
				a.color = notReleasedColor;
			});

			releaseList = new List<int>();
			releaseList.Add(0);
			releaseList.Add(1);
			this.imageIdx = 0;
			ChangeImage();
		}
		/// <summary>
		/// Hides every entry, then shows only the one at imageIdx.
		/// </summary>
		private void SetImage()
		{
			this.imageList.ForEach(delegate (ImageData a)
			{
				a.obj.gameObject.SetActive(false);
			});
			this.imageList[this.imageIdx].obj.SetActive(true);
		}
		/// <summary>
		/// Turns each available point white, then turns the current point red.
		/// </summary>
		private void SelectedImagePoint()
		{
			for (int i = 0; i < releaseList.Count; i++)
			{
				if (i < releaseList.Count)
				{
					this.ImagePoints[i].color = UnityEngine.Color.white;
				}
			}
			this.ImagePoints[this.imageIdx].color = this.selectedColor;
		}
		private void ChangeImage()
		{
			SelectedImagePoint();
			SetImage();
		}

		/// <summary>
		/// 左矢印ボタンイベント
		/// </summary>
		private void OnLeftArrowButtonClicked()
		{
			// Wraps below zero to the last entry. With two entries, stepping left from 0 gives 1.
			this.imageIdx--;
			if (this.imageIdx < 0)
			{
				this.imageIdx = this.imageList.Count - 1;
			}
			ChangeImage();
		}
		/// <summary>
		/// 右矢印ボタンイベント
		/// </summary>
		private void OnRightArrowButtonClicked()
		{
			// Wraps past the end to the start. With two entries, stepping right from 1 gives 0.
			this.imageIdx++;
			if (this.imageIdx >= this.imageList.Count)
			{
				this.imageIdx = 0;
			}
			ChangeImage();
		}

		/// <summary>
		/// 戻るボタンイベント
		/// </summary>
		private void OnBackButtonClicked()
		{
			// The body runs only after the fade-out coroutine completes. Destroying the object
			// comes last, so EndAction still runs while this view exists.
			UniRx.Observable.FromCoroutine(() => SceneSystemManager.TransitionSceneFadeOut(0.1f)).
				Subscribe(_ =>
				            {
					SoundManager.Stop(SoundType.VOICE);
					if (this.EndAction != null)
					{
						this.EndAction();
					}
					UnityEngine.Object.DestroyImmediate(base.gameObject);
				}
				);
		}

		/// <summary>
		/// 拡大ボタンイベント
		/// </summary>
		private void OnZoomViewButtonClicked()
		{
			ShowCharaZoomView();
		}

		/// <summary>
		/// 拡大ビュー表示.
		/// </summary>
		private void ShowCharaZoomView()
		{
			//ズーム画面起動
			EnemyZoomView zoomView = Instantiate<EnemyZoomView>(this.EnemyZoomView);
			// The zoom view is reset to the origin at unit scale before HeaderManager places it in
			// front.
			zoomView.transform.localPosition = Vector3.zero;
			zoomView.transform.localScale = Vector3.one;
			HeaderManager.SetFrontUI(zoomView.gameObject);
			// The coroutine runs on this component, so destroying the detail view first stops it.
			// The zoom view receives the current entry and rebuilds the same kind of image.
			StartCoroutine(zoomView.SetView(this.data, this.imageList[this.imageIdx]));
		}

		/// <summary>
		/// Clones the CharaImage prefab under the anchor, applies the offset and scale, and loads
		/// the sprite from the bundle and atlas. A click on the image acts like the left arrow. The
		/// prefab must carry a Button, because its listener is added without a null check.
		/// </summary>
		private Image GetNormalImage(string assetBundleName, string assetName, string atlasName, Transform anchor, Vector3 offset, float size = 1.0f)
		{
			Image image = UnityEngine.Object.Instantiate<Image>(this.CharaImage, anchor);
			image.transform.localPosition = offset;
			image.transform.localScale = Vector3.one * size;

			image.SetSpriteByAsset(assetBundleName, assetName, atlasName, false, true);

			Button button = image.gameObject.GetComponent<Button>();
			button.onClick.AddListener(delegate
			{
				this.LeftArrowButton.onClick.Invoke();
			});

			return image;
		}
	}
}
