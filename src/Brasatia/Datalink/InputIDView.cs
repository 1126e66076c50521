/*
 * Popup for entering an ID and password. It masks the password, hides the not-found notice at
 * start, and emits Result.CONFIRM when OK is pressed.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using Brasatia.Common;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Datalink
{
	public class InputIDView : CommonPopup
	{

		public InputField id;

		public InputField password;

		public GameObject notfound;

		public Button okButton;

		public Button backButton;

		public GameObject inputDataLinkBase;

		public GameObject inputModelChangeBase;

		public override void Initialize()
		{
			base.Initialize();
			// Assigned after base.Initialize, so it overrides any value the base set.
			onResultDestory = false;
			okButton.SetPlaySE(SeId.ID_00001_CONFIRM);

			okButton.onClick.AsObservable().Subscribe(_ => OnNext(Result.CONFIRM)).AddTo(this);
			backButton.SetPlaySE(SeId.ID_00002_CANCEL);

			// Typed password characters are displayed as this mask character.
			password.asteriskChar = char.Parse("●");
			notfound.SetActive(false);
		}
	}
}
