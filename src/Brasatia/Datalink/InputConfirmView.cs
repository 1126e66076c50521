/*
 * Confirmation popup for the data link and model change flows. Pressing the OK button emits
 * Result.CONFIRM through the popup's OnNext.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Brasatia.Common;

namespace Brasatia.Datalink
{
	public class InputConfirmView : CommonPopup
	{

		public Text playerName;

		public Text level;

		public Button okButton;

		public Button backButton;

		public Text DatalinkConfirmText;

		public Text ModelChangeConfirmText;

		public Text DatalinkCompleteText;

		public Text ModelChangeCompleteText;

		public Image headerTitleDatalinkImage;

		public Image headerTitleModelChangeImage;

		public override void Initialize()
		{
			base.Initialize();

			// AddTo ties the subscription to this component, so it ends when the component is
			// destroyed.
			okButton.OnClickAsObservable().Subscribe(_ => OnNext(Result.CONFIRM)).AddTo(this);
		}
	}
}
