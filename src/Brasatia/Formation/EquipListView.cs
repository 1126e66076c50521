/*
 * Drives the equipment change screen: it holds the inventory list, slot icons, the character
 * portrait and the status text fields. Initialize resets both icon buffers, initializes the
 * EquipList and clears every status text. UpdateText then fills the status area for a chosen
 * equip. Name, jintsu owner, charge turns and skill text appear only for the first slot. Attack
 * and defense always show the character's base stat plus the equip's bonus. IncreaseValue formats
 * each bonus with a sign and colours its text by direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CalbeTia.MVC;
using CalbeTia.Object;
using UnityEngine.UI;
using Brasatia.Common;
using Brasatia.Common.Master;
using DG.Tweening;
using System.Linq;

namespace Brasatia.Formation
{
	public class EquipListView : ViewBase
	{
		public EquipList equipList;
		public GameObject equipInventolyHolder;
		public GameObject equipSlotHolder;
		public Button recommendedButton;
		public Button cancelButton;
		public Button decisionButton;
		public HotokePortraitImage characterImage;
		public EquipDetailPopUp equipDetailPopUpPref;
		public EquipDetailPopUp equipDetailPopUp;
		public EquipSlot equipSlotPref;
		public List<EquipIcon> inventolyIconBuffer = new List<EquipIcon>();
		/// <summary>
		/// Slot icons keyed by slot ID, so each slot maps to at most one EquipSlot.
		/// </summary>
		public Dictionary<HotokeData.EquipSlotID, EquipSlot> equipSlotIconBuffer = new Dictionary<HotokeData.EquipSlotID, EquipSlot>();
		public Text jintsuNumText;
		[Header("Status")]
		public Text equipNameText;
		public Text hotokeNameText;
		public Text chargeTurnText;
		public Text skillDescription;
		public Text atkText;
		public Text atkPlusNumText;
		public Text defText;
		public Text defPlusNumText;
		public Button returnButton;
		public Button helpButton;
		public CommonPopup equipChangeWarnningPopupPref;
		/// <summary>
		/// Last equip passed to UpdateText, or null once the display has been cleared.
		/// </summary>
		public EquipData equipData { get; private set; }

		protected override IEnumerator Initialize()
		{
			// Buffers are recreated here, so any icons from a previous initialization are dropped
			// from tracking.
			inventolyIconBuffer = new List<EquipIcon>();
			equipSlotIconBuffer = new Dictionary<HotokeData.EquipSlotID, EquipSlot>();
			equipList.Initialize();
			Init();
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
		/// Sets the portrait's ID before loading, so Load uses this hotoke_id.
		/// </summary>
		public void LoadCharacter(int hotoke_id)
		{
			characterImage.Id = hotoke_id;
			characterImage.Load();
		}

		public void Init()
		{
			equipNameText.text = string.Empty;
			SetUpStatusText();
		}

		private void SetUpStatusText()
		{
			equipNameText.text = string.Empty;
			hotokeNameText.text = string.Empty;
			chargeTurnText.text = string.Empty;
			skillDescription.text = string.Empty;
			atkText.text = string.Empty;
			atkPlusNumText.text = string.Empty;
			defText.text = string.Empty;
			defPlusNumText.text = string.Empty;
		}

		/// <summary>
		/// A null equip clears the stored equip and every status text and returns early, so
		/// hotokeData is not read.
		/// </summary>
		public void UpdateText(HotokeData hotokeData, EquipData equipData, bool isFirstSlot, int slotID = 0)
		{
			if (equipData == null)
			{
				this.equipData = null;
				SetUpStatusText();
				return;
			}
			this.equipData = equipData;
			// Either the flag or a slotID that converts to slotID_1 marks the first slot.
			if (isFirstSlot || (HotokeData.EquipSlotID)System.Enum.ToObject(typeof(HotokeData.EquipSlotID), slotID) == HotokeData.EquipSlotID.slotID_1)
			{
				equipNameText.text = equipData.EquipName;
				// If no master record matches the jintsu hotoke ID, the owner name is left empty
				// rather than keeping stale text.
				var master = MasterDataManager.Data.Hotoke.FirstOrDefault(a => a.hotoke_id == equipData.JintsuHotokeID);
				if (master != null)
				{
					hotokeNameText.text = master.name;
				}
				else
				{
					hotokeNameText.text = string.Empty;
				}
				// Charge turns show as the equip's Cost followed by a turn suffix.
				chargeTurnText.text = string.Format("{0}ターン", equipData.Cost);
				skillDescription.text = equipData.Description;
			}
			else
			{
				equipNameText.text = string.Empty;
				hotokeNameText.text = string.Empty;
				chargeTurnText.text = string.Empty;
				skillDescription.text = string.Empty;
			}

			// Example: base atk 100 with equip Atk 20 shows "120" and "(＋20)".
			atkText.text = (hotokeData.data.atk + equipData.Atk).ToString();
			atkPlusNumText.text = IncreaseValue(atkPlusNumText, equipData.Atk);
			defText.text = (hotokeData.data.def + equipData.Def).ToString();
			defPlusNumText.text = IncreaseValue(defPlusNumText, equipData.Def);
		}

		/// <summary>
		/// Zero or positive values turn the text red with a full-width plus, for example "(＋0)".
		/// Negative values turn it blue and show the magnitude after a full-width minus, so -5
		/// gives "(－5)".
		/// </summary>
		private string IncreaseValue(Text statusText, int equipStatusValue)
		{
			string result = string.Empty;
			if (equipStatusValue >= 0)
			{
				statusText.color = Color.red;
				result = string.Format("(＋{0})", equipStatusValue);
			}
			else
			{
				statusText.color = Color.blue;
				result = string.Format("(－{0})", Mathf.Abs(equipStatusValue));
			}
			return result;
		}
	}
}
