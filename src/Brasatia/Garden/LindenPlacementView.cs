/*
 * A ViewBase with empty initialization and release hooks; its only logic shows or hides the cancel
 * and confirm buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.MVC;

namespace Brasatia.Garden
{
	public class LindenPlacementView : ViewBase
	{
		public Button cancelButton;
		public Button confirmButton;

		protected override IEnumerator Initialize()
		{
			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release()
		{
		}

		/// <summary>
		/// Background mode hides both buttons, while trial mode hides only confirm.
		/// </summary>
		public void SetView(bool isTrial, bool isBackground)
		{
			cancelButton.gameObject.SetActive(!isBackground);
			confirmButton.gameObject.SetActive(!isBackground && !isTrial);
		}
	}
}
