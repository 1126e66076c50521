/*
 * Popup view with a close button; each of its initialization coroutines waits a single frame, and
 * Release does nothing.
 */
using CalbeTia.MVC;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Formation {

	public class FormationHelpView : ViewBase {

		public Button closeButton;

		protected override IEnumerator Initialize( ) {

			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI( ) {
			yield return null;
		}
		protected override void Release( ) { }
	}
}
