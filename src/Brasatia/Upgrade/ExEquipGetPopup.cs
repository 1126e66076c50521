/*
 * Popup that holds an equipment icon and a text label.
 */
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Partner;
using Brasatia.Common;
using CalbeTia;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Upgrade
{
	public class ExEquipGetPopup : CommonPopup
    {
		[SerializeField] public EquipIcon equipIcon;
		[SerializeField] public Text text;
	}
}
