/*
 * A popup that offers either an input button or an output button, never both. The player's pick
 * goes out through the base popup's OnNext as the string "input" or "output", and SetUp chooses
 * which button shows.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Brasatia.Common;
using CalbeTia;
using System;

namespace Brasatia.Datalink {
	public class DataLinkDescriptionView : CommonPopup {
		public struct Result {
                public static readonly string INPUT = "input";
                public static readonly string OUTPUT = "output";
		}

		public Button	inputButton;
		public Button	outputButton;
		public Button   backButton;

		public override void Initialize() {
			base.Initialize();
			this.inputButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			this.outputButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			this.backButton.SetPlaySE(SeId.ID_00002_CANCEL);

			// AddTo ties each subscription to this component's lifetime. The back button gets only
			// a sound here and pushes no result.
			this.inputButton.onClick.AsObservable().Subscribe(_ => {
				this.OnNext(Result.INPUT);
			}).AddTo(this);
			this.outputButton.onClick.AsObservable().Subscribe(_ => {
				this.OnNext(Result.OUTPUT);
			}).AddTo(this);
		}

		/// <summary>
		/// True shows only the input button; false shows only the output button.
		/// </summary>
		public void SetUp(bool isDatalinkInput)
        {
			this.inputButton.gameObject.SetActive(isDatalinkInput);
			this.outputButton.gameObject.SetActive(isDatalinkInput == false);
		}
	}
}
