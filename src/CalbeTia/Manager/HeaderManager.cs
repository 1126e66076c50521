/*
 * Builds once a persistent canvas holding the header, the menu popup and the notice view. Each is
 * instantiated from Resources and left hidden, and the header and menu controllers are exposed
 * statically through the singleton. Setup must run before controller, menuController or OpenNotice
 * are used, because only Setup fills the fields they read. The canvas sits under
 * SceneSystemManager's root canvas holder and renders with the main camera.
 */
using Brasatia.Common;
using Brasatia.Menu;
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace CalbeTia.Manager
{
	public class HeaderManager : Object.SingletonMonoBehaviour<HeaderManager>
	{
		public const string HeaderCanvasName = "SingletonUICanvas";

		private HeaderController _headerController;
		private MenuController _menuController;
		private Notice _notice;

		private GameObject _uiCanvas;

		private GameObject _header;
		private GameObject _menu;

		private bool _initialized;

		public void Setup()
		{
			// After the first successful pass, later calls return at once.
			if (_initialized) return;

			// A canvas left from an earlier unfinished pass is destroyed and its child references
			// cleared, so the null checks below rebuild all three.
			if (_uiCanvas != null)
			{
				Destroy(_uiCanvas);
				_uiCanvas = null;
				_header = null;
				_menu = null;
				_notice = null;
			}

			if (_uiCanvas == null)
			{
				_uiCanvas = CreateSingletonUICanvas();
				DontDestroyOnLoad(_uiCanvas);
			}

			if (_header == null)
			{
				GameObject headerPrefab = Resources.Load<GameObject>("HeaderMenu");
				_header = Instantiate(headerPrefab, _uiCanvas.transform);
				_headerController = _header.GetComponent<HeaderController>();
				// Initialize wires the listeners before the header is hidden, so they are in place
				// while it is off.
				_headerController.Initialize();
				_headerController.headerVisible = false;
			}
			
			if (_menu == null)
			{
				GameObject menuPrefab = Resources.Load<GameObject>("MenuPopup");
				_menu = Instantiate(menuPrefab, _uiCanvas.transform);
				_menuController = _menu.GetComponent<MenuController>();
				_menuController.Initialize();
				_menuController.menuVisible = false;
			}

			if (_notice == null)
			{
				_notice = Instantiate(Resources.Load<Brasatia.Common.Notice>("Notice"), _uiCanvas.transform);
				// Notice.Initialize runs as a coroutine, and visible is set false immediately
				// rather than after it finishes.
				StartCoroutine(_notice.Initialize());
				_notice.visible = false;
			}

			_initialized = true;
		}

		private GameObject CreateSingletonUICanvas()
		{
			GameObject uiCanvas = new GameObject(HeaderCanvasName);
			Transform canvasHolder = SingletonMonoBehaviour<SceneSystemManager>.Instance.globalRootCanvas.canvasHolder;
			uiCanvas.transform.SetParent(canvasHolder, false);

			uiCanvas.layer = LayerMask.NameToLayer("UI");

			Canvas comp = uiCanvas.AddComponent<Canvas>();
			// With overrideSorting, order 90 draws this canvas above canvases sorted lower and
			// below any sorted higher.
			comp.overrideSorting = true;

			comp.sortingOrder = 90;
			comp.renderMode = RenderMode.ScreenSpaceCamera;
			comp.worldCamera = SingletonMonoBehaviour<CameraSystemManager>.Instance.mainCamera;

			uiCanvas.AddComponent<GraphicRaycaster>();
			// Adding the Canvas also adds a RectTransform, so this lookup finds one.
			uiCanvas.GetComponent<RectTransform>().sizeDelta = new Vector2(1024, 576);

			// Makes the canvas the first child of the holder.
			uiCanvas.transform.SetSiblingIndex(0);

			return uiCanvas;
		}

		public static HeaderController controller
		{
			get { return SingletonMonoBehaviour<HeaderManager>.Instance._headerController; }
		}

		public static MenuController menuController
		{
			get { return SingletonMonoBehaviour<HeaderManager>.Instance._menuController; }
		}

		/// <summary>
		/// UI を画面前方に表示する。
		/// </summary>
		/// <param name="ui">画面前方に表示する UI</param>
		[System.Obsolete("Headerより大きなSortingOrderを設定して表示するか、またはダイアログであればCommonDialog.ShowAsDialogを使用する。")]
		public static void SetFrontUI(GameObject ui)
		{
			SetFrontUI(ui.transform);
		}

		/// <summary>
		/// UI を画面前方に表示する。
		/// </summary>
		/// <param name="ui">画面前方に表示する UI</param>
		[System.Obsolete("Headerより大きなSortingOrderを設定して表示するか、またはダイアログであればCommonDialog.ShowAsDialogを使用する。")]
		public static void SetFrontUI(Transform ui)
		{
			CommonDialog.ShowAsDialog(ui);
		}

		/// <summary>
		/// お知らせビューを表示する。
		/// </summary>
		/// <param name="page">表示するページ
		/// 0 : 通常のお知らせ
		/// 3 : FAQ
		/// </param>
		public void OpenNotice(int page = 0)
		{
			// Only page 3, InnerHtmlPage.FAQ, opens the FAQ view; every other value opens the
			// normal notice.
			if (page == InnerHtmlPage.FAQ)
			{
				_notice.visibleFAQ = true;
			}
			else
			{
				_notice.visible = true;
			}
		}
	}
}
