/*
 * Holds the battle ADV screen's scene references and exposes its button clicks as UniRx streams
 * for the controller. The streams are set by BindObservables, which runs from the overridden
 * Initialize, so they stay null until that has run. InitializeLocalizingUI only waits a frame and
 * Release does nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.AdvLog;
using Brasatia.Option;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace Brasatia.BattleAdv
{
	public class BattleAdvView : ViewBase
	{
		public Transform uiGroup;
		public Button menuButton;
		public Button autoButton;
		public Button hideButton;
		public Button logButton;
		public Button rewindButton;
		public Button skipButton;
		public Button forwardButton;
		public GraphicRaycaster menuUI;
		public Image modeStatusImage;
		
		public GameObject ballonList;
		public GameObject viewContent;
		public Image TapScreen;

		public GameObject SkipDialog;

		public GameObject advLogView;
		
		public System.IObservable<Unit> OnPushMenuButton;
		public System.IObservable<Unit> OnPushAutoButton;
		public System.IObservable<Unit> OnPushHideButton;
		public System.IObservable<Unit> OnPushLogButton;
		public System.IObservable<Unit> OnPushRewindButton;
		public System.IObservable<Unit> OnPushSkipButton;
		public System.IObservable<Unit> OnPushLogCloseButton;
		
		public System.IObservable<Unit> OnPushForwardButton;

		private void BindObservables()
		{
			// Each stream emits one Unit per click of its button.
			this.OnPushMenuButton = menuButton.onClick.AsObservable();
			this.OnPushAutoButton = autoButton.onClick.AsObservable();
			this.OnPushHideButton = hideButton.onClick.AsObservable();
			this.OnPushLogButton = logButton.onClick.AsObservable();
			this.OnPushRewindButton = rewindButton.onClick.AsObservable();
			this.OnPushSkipButton = skipButton.onClick.AsObservable();
			this.OnPushForwardButton = forwardButton.onClick.AsObservable();
		}

		protected override IEnumerator InitializeLocalizingUI ()
		{
			yield return null;
		}

		// ※親ViewBase側で使用
		protected override IEnumerator Initialize ()
		{
			// Binding comes before the one-frame yield, so the streams already exist when this
			// coroutine finishes.
			BindObservables ();
			yield return null;
		}

		protected override void Release () {
		}
	}
}
