/*
 * Controller for the party change list. Initialize builds the target member view and the confirm
 * and cancel buttons from prefabs and wires every button. Show fills the icon list for a party and
 * can preselect a target, and selecting an icon fills the member view and plays a selection voice.
 * Button presses are reported as SELECT_* integers through OnSelectResult.
 */
using Brasatia;
using Brasatia.Common;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.Manager;
using UniRx;

namespace Brasatia.Formation
{
	public class ChangePartyHotokeList : HotokeListViewControllerBase<ChangePartyHotokeListView>
	{
		public const int SELECT_CONFIRM = 0;
		public const int SELECT_CANCEL = 1;
		public const int SELECT_REMOVE = 2;

		/// <summary>
		/// OnSelectResult の値（SELECT_* と同じ値）
		/// </summary>
		public enum Result
		{
			ArrangeChange = SELECT_CONFIRM,
			Back = SELECT_CANCEL,
			Separate = SELECT_REMOVE,
		}

		public FormationModel model;
		private HotokeData targetHotoke;
		private HotokeData selectHotoke;
		private PartyData partyData;
		private PartyMemberView.DisplayMode memberDisplayMode;
		/// <summary>
		/// Show sets this just before preselecting its target so that selection plays no voice;
		/// SelectIcon clears it afterwards.
		/// </summary>
		private bool isDefaultHotoke;
		public bool Initialized
		{
			get;
			private set;
		}
		public HotokeData SelectHotoke
		{
			get
			{
				return selectHotoke;
			}
			set
			{
				selectHotoke = value;
			}
		}
		public UniRx.Subject<int> OnSelectResult = new UniRx.Subject<int>();



		public override void Initialize()
		{
			base.Initialize();

			// Replaces the subject created by the field initializer, so observers have to
			// subscribe after Initialize to receive results.
			OnSelectResult = new UniRx.Subject<int>();

			hotokeListView.targetHotokeMemberView = Instantiate(hotokeListView.partyMemberViewPref, hotokeListView.targetHotokeMemberHolder.transform);
			hotokeListView.targetHotokeMemberView.Initialize();

			hotokeListView.confrimButton = Instantiate(hotokeListView.materials.confrimButtonPref, hotokeListView.confrimButtonHolder.transform);
			// The confirm button stays hidden until SelectIcon runs.
			hotokeListView.confrimButton.gameObject.SetActive(false);

			hotokeListView.cancelButton = Instantiate(hotokeListView.materials.cancelButtonPref, hotokeListView.cancelButtonHolder.transform);

			hotokeListView.displayChangeButton.SetPlaySE(SeId.ID_00003_SELECT);
			hotokeListView.confrimButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			hotokeListView.removeButton.SetPlaySE(SeId.ID_00002_CANCEL);
			hotokeListView.cancelButton.SetPlaySE(SeId.ID_00002_CANCEL);
			hotokeListView.displayChangeButton.onClick.AddListener(() =>
			{
				SwitchPartyMemberDisplayMode();
			});
			hotokeListView.confrimButton.onClick.AddListener(() =>
			{
				Select(SELECT_CONFIRM);
			});
			hotokeListView.removeButton.onClick.AddListener(() =>
			{
				Select(SELECT_REMOVE);
			});
			hotokeListView.cancelButton.onClick.AddListener(() =>
			{
				Select(SELECT_CANCEL);
			});
		}
		private void Select(int result)
		{
			OnSelectResult.OnNext(result);
		}
		private void SwitchPartyMemberDisplayMode()
		{
			// Toggling is ignored until an icon is selected; after that, status and socket modes
			// alternate.
			if (selectHotoke != null)
			{
				memberDisplayMode = (memberDisplayMode == PartyMemberView.DisplayMode.status) ? PartyMemberView.DisplayMode.socket : PartyMemberView.DisplayMode.status;
				if (memberDisplayMode == PartyMemberView.DisplayMode.status)
				{
					memberDisplayMode = PartyMemberView.DisplayMode.status;
					hotokeListView.targetHotokeMemberView.DisplayStatus();
				}
				else
				{
					memberDisplayMode = PartyMemberView.DisplayMode.socket;

					hotokeListView.targetHotokeMemberView.DisplaySocket();
				}
			}
		}
		public void Show(List<HotokeData> hotokeListData, PartyData partyData, HotokeData tartgetHotoke)
		{
			targetHotoke = tartgetHotoke;
			selectHotoke = null;
			this.partyData = partyData;
			// Before the formation tutorial is cleared, UpdateTutorialHotokeIcon is used in place
			// of the UpdateHotokeIcon override below.
			if (GameData.CheckClearTutorialFlag(Consts.TutorialProgress.FORMATION))
				UpdateHotokeIcon(hotokeListData);
			else
				UpdateTutorialHotokeIcon(hotokeListData);
			// The member view is cleared first, so with a null target it stays empty and there is
			// no selection.
			hotokeListView.targetHotokeMemberView.DisplayUnset();

			if (targetHotoke != null)
			{
				isDefaultHotoke = true;
				SelectIcon(targetHotoke);
			}
			Initialized = true;
		}
		public override void UpdateHotokeIcon(List<HotokeData> hotokeListData)
		{
			base.UpdateHotokeIcon(hotokeListData);
			MarkInsidePartyIcons();
		}

		private void MarkInsidePartyIcons()
		{
			// Only icons with data are marked, each flagged by whether partyData holds its
			// hotoke_id. partyData therefore has to be set before this runs, as Show does.
			hotokeListView.hotokeIconBuffer.Where(each => each.hotokeData != null).ToList()
			.ForEach(each =>
			{
				each.SetInsideParty(partyData.ContainsHotokeID(each.hotokeData.data.hotoke_id));
			});
		}
		protected override void SelectIcon(HotokeData hotokeData)
		{
			// Any selection, including the target preselected by Show, reveals the confirm button
			// and switches to the status display.
			hotokeListView.confrimButton.gameObject.SetActive(true);
			selectHotoke = hotokeData;
			hotokeListView.targetHotokeMemberView.SetHotokeData(hotokeData, model.GetAllEquipList(), model.GetAllSeatList());
			hotokeListView.targetHotokeMemberView.DisplayStatus();
			base.SelectIcon(hotokeData);
			// The voice is skipped for the target preselected by Show and for a null selection.
			if (!isDefaultHotoke && hotokeData != null)
			{
				var organizeVoiceData = new OrganizeVoiceData(hotokeData.HotokeID);
				StartCoroutine(organizeVoiceData.PlayVoice(organizeVoiceData.GetSoundID(VoiceId.ID_01401_FORMATION_SELECT)));
			}
			isDefaultHotoke = false;
		}
	}
}
