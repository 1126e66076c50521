/*
 * Finishes the base setup of each EquipSkillElement row, lights the leader symbol on the row that
 * matches the party's leader slot, and hides the equipped mark on its icon.
 */
using UnityEngine;
using Brasatia.Common;

namespace Brasatia.Formation {
	public class EquipSkillElementList : ElementList<EquipSkillElement, HotokeData> {

		public PartyData partyData;

		protected override void SettingElement(EquipSkillElement element, HotokeData data) {
			base.SettingElement (element, data);

			// leader_slot is 1-based while the buffer index is 0-based, so the row at index 2
			// shows the symbol when leader_slot is 3.
			element.leaderSymbol.gameObject.SetActive(partyData.data.leader_slot == (elementBuffer.IndexOf (element) + 1));

		element.equipIcon.equipIconImage.equippedMark.gameObject.SetActive(false);
		}
	}

}
