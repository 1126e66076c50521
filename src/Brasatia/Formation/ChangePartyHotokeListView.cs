/*
 * Holds the references for the party change list. ChangePartyHotokeList fills in cancelButton,
 * confrimButton and targetHotokeMemberView from the prefabs and holders here, and Initialize does
 * nothing.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
namespace Brasatia.Formation
{
	public class ChangePartyHotokeListView : Brasatia.Common.HotokeListViewBase
	{
		public Brasatia.Common.CommonUIMaterials materials;
		public Button cancelButton;
		public GameObject cancelButtonHolder;
		public Button confrimButton;
		public GameObject confrimButtonHolder;
		public Button removeButton;
		public Button displayChangeButton;
		public PartyMemberView targetHotokeMemberView;
		public PartyMemberView partyMemberViewPref;
		public GameObject targetHotokeMemberHolder;
		public void Initialize()
		{
		}
	}
}
