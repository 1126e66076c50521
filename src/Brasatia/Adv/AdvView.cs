/*
 * Holds the ADV scene's inspector references and turns its buttons into UniRx click streams for
 * the controller. Initialize binds those streams, forces sorting overrides on several canvases,
 * hides the skip dialog and hides the UI frame. ShowUIFrame switches every frame object at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.NovelEngine;
using CalbeTia.Sound;
using Live2D.Cubism.Rendering;
using System;
using UniRx;
using UniRx.Triggers;
using Brasatia.AdvLog;

namespace Brasatia.Adv
{
	public class AdvView : ViewBase
	{
		public GameObject BG;
		public Transform uiGroup;
		public Button menuButton;
		public Button autoButton;
		public Button hideButton;
		public Button logButton;
		public Button rewindButton;
		public Button skipButton;
		public Button forwardButton;
		public GraphicRaycaster menuUI;
		public Text dialogNameText;
		public Image nameBackground;
		public Text dialogText;
		public GameObject dialogIdle;
		public GameObject[] uiObjects;
		public Image modeStatusImage;
		public Button debugScenarioButton;
		public GameObject layerCanvas1;
		public GameObject layerCanvas2;
		public GameObject BaseCanvas;
		public GameObject UICanvas;
		public Image TapScreen;
		public GameObject advLogView;
		public GameObject skipDialog;
		public GameObject ballonList;
		public GameObject viewContent;

		/// <summary>
		/// These streams stay null until BindObservables runs, so subscribers must wait for view
		/// initialization.
		/// </summary>
		public IObservable<Unit> OnPushMenuButton;
		public IObservable<Unit> OnPushAutoButton;
		public IObservable<Unit> OnPushHideButton;
		public IObservable<Unit> OnPushLogButton;
		public IObservable<Unit> OnPushReturnButton;
		public IObservable<Unit> OnPushSkipButton;
		public IObservable<Unit> OnPushLogCloseButton;
		public IObservable<Unit> OnPushForwardButton;
		public IObservable<Unit> OnPushDebugScenarioButton;

		/// <summary>
		/// The eight buttons, advLogView and skipDialog are used without null checks and must be
		/// assigned; the three canvases are optional.
		/// </summary>
		private void BindObservables ()
		{
			OnPushMenuButton = menuButton.onClick.AsObservable();
			OnPushAutoButton = autoButton.onClick.AsObservable();
			OnPushHideButton = hideButton.onClick.AsObservable();
			OnPushLogButton = logButton.onClick.AsObservable();
			OnPushReturnButton = rewindButton.onClick.AsObservable();
			OnPushSkipButton = skipButton.onClick.AsObservable();
			OnPushForwardButton = forwardButton.onClick.AsObservable();
			OnPushDebugScenarioButton = debugScenarioButton.onClick.AsObservable();

			if (BaseCanvas != null) {
				BaseCanvas.GetComponent<Canvas> ().overrideSorting = true; //見切れてしまうので追加
			}

			if (layerCanvas2 != null) {
				layerCanvas2.GetComponent<Canvas> ().overrideSorting = true; //座標Z -1000へ
			}

			if (UICanvas != null) {
				UICanvas.GetComponent<Canvas> ().overrideSorting = true;
			}

			// Sorting is overridden on the prefab itself, so each log view instantiated from it
			// starts with the override set.
			advLogView.GetComponent<Canvas> ().overrideSorting = true; //adv log画面　座標Z -1000へ
			skipDialog.SetActive (false); //スキップダイアログ　非表示
			ShowUIFrame (false);
		}

		protected override IEnumerator Initialize ()
		{
			BindObservables ();
			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI ()
		{
			yield return null;
		}

		protected override void Release ()
		{
		}

		/// <summary>
		/// Sets every entry of uiObjects active or inactive; an empty array does nothing.
		/// </summary>
		public void ShowUIFrame (bool showFlag)
		{
			foreach (var uiObj in uiObjects) {
				uiObj.gameObject.SetActive (showFlag);
			}
		}
	}

}
