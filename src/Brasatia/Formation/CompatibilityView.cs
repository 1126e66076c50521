/*
 * Compatibility view that exposes a close button for other code to wire. Its setup hooks only
 * yield one frame, and Release does nothing.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
namespace Brasatia.Formation
{
	public class CompatibilityView : ViewBase
	{
		public Button closeButton;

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
	}
}
