/*
 * Popup that shows a party's equipment skills and seat nodes on two tabs. Show records the party
 * ID and opens the equipment tab, and selecting a tab swaps which list is active. Data comes from
 * model when it is set; otherwise it comes from the formationPartyData, formationHotokeData and
 * formationSeatData fields.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Linq;

namespace Brasatia.Formation
{
	public class EquipEffectInfoPopup : Brasatia.Common.CommonPopup
	{
		const int EQUIP_SKILL_VIEW = 0;
		const int SEAT_SKILL_VIEW = 1;
		int partyID;

		public FormationModel model;

		public PartyData formationPartyData;

		public List<HotokeData> formationHotokeData;

		public List<SeatData> formationSeatData;

		public TabController tab;

		public GameObject equipDescriptionTextPref;

		public GameObject equipDesctriptionHolder;

		public SeatNodeElementList seatNodeElementList;

		public Text partyName;

		public PartySymbolImage partySymbolImage;
		public Brasatia.Common.TypeSymbolImage leaderSkillTypeSymbolImage;

		public Text leaderSkillText;

		public EquipSkillElementList equipSkillElementList;

		public override void Initialize()
		{
			base.Initialize();
			equipSkillElementList.Initialize();
			seatNodeElementList.Initialize();
			tab.Initialize();
			tab.OnTabSelect.Subscribe(idx =>
			{
				ViewChange(idx);
			}).AddTo(this);
		}
		private void ViewChange(int idx)
		{
			if (idx == EQUIP_SKILL_VIEW)
			{
				equipSkillElementList.gameObject.SetActive(true);
				seatNodeElementList.gameObject.SetActive(false);
				// Party data is refreshed on every switch to this tab. The element list, however,
				// is built only while its buffer is empty, so once built it is kept across later
				// switches and Show calls.
				equipSkillElementList.partyData = model != null ? model.GetPartyData(partyID) : formationPartyData;
				if (equipSkillElementList.elementBuffer.Count <= 0)
				{
					equipSkillElementList.UpdateElement(model != null ? model.GetPartyHotokeList(partyID) : formationHotokeData, true);
				}
			}
			else
			{
				equipSkillElementList.gameObject.SetActive(false);
				seatNodeElementList.gameObject.SetActive(true);
				var party = model != null ? model.GetPartyHotokeList(partyID) : formationHotokeData;
				var seatDatas = model != null ? model.GetAllSeatList() : formationSeatData;
				if (seatNodeElementList.elementBuffer.Count <= 0)
				{
					// Keeps a seat only if some non-null hotoke in the party contains its
					// SerialID, so a seat held by no member is left out.
					seatNodeElementList.UpdateElement(
						seatDatas.Where(
							seat => party.Where(hotoke => hotoke != null).Any(hotoke => hotoke.IsContainsSeatSerialID(seat.SerialID))
							).ToList(),
						true
						);
				}
			}
		}

		public void Show(int partyID)
		{
			this.partyID = partyID;
			ViewChange(EQUIP_SKILL_VIEW);
		}
	}

}
