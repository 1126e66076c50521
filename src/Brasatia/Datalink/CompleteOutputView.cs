/*
 * Sets up a popup showing an id and a masked password field: it sets the base onResultDestory
 * flag, gives the copy button a select sound and sets the mask character.
 */
using Brasatia.Common;
using UnityEngine.UI;
using UnityEngine;
using CalbeTia;
using Common.Util;

namespace Brasatia.Datalink {
	public class CompleteOutputView : CommonPopup {
		public Text		id;
		public InputField	password;
		public Button	copyButton;
		public GameObject datalinkBase;
		public GameObject modelChangeBase;

		public override void Initialize() {
			base.Initialize();

			onResultDestory = true;

			this.copyButton
				.SetPlaySE(SeId.ID_00003_SELECT);

			password.asteriskChar = char.Parse("●");
		}
	}
}
