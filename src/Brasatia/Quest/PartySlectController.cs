/*
 * PartyMemberElement fills one party slot from a hotoke: element and portrait images, level
 * against the rarity cap, experience and pollution gauges, a rarity icon and an event effect.
 * PartySlectController wires up the party select view: the formation button changes scene, the
 * tabs pick a party, and the sally button sends the stored quest with the chosen party number to
 * the model. Show has to be called before sally, because it stores the quest that the request
 * uses. PartySlectView only groups the view references.
 */
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;
using UniRx;

namespace Brasatia.Quest
{
	public class PartyMemberElement : Brasatia.Common.Element<HotokeData>
	{
		public Image partyMemberEmptySymbol;
		public Image partyLeaderSymbol;
		public Image partyMemberSymbol;
		public ElementSymbolImage elementSymbolImage;
		public HotokePortraitImage hotokePortraitImage;
		public Text levelText;
		public Text nextExp;
		public Image expGauge;
		public Text pollutionText;
		public Image pollutionGauge;
		public GameObject contens;
		public GameObject emptyBG;

		public Image rarityIcon;
		public Transform limitedEffectHolder;
		public bool eventflag = false;

		/// <summary>
		/// Only hides the contents; images and texts keep their last values.
		/// </summary>
		public override void Clear()
		{
			contens.SetActive(false);
		}

		public override void SetData(HotokeData data)
		{
			// A null hotoke is an empty slot: the contents are hidden and nothing else changes.
			if (data == null)
			{
				contens.SetActive(false);
				return;
			}
			else
			{
				contens.SetActive(true);
			}

			elementSymbolImage.Id = data.Element;
			elementSymbolImage.Load();

			hotokePortraitImage.Id = data.HotokeID;
			hotokePortraitImage.Load();

			levelText.text = string.Format("{0}/{1}", data.Level, Brasatia.Hotoke.GetRarityMaxLevel(data.Rarity));

			// Stays 0 at level 99 or when there is no next-level row, so nextExp then shows 0.
			var next_exp_temp = 0;
			if (data.data.level == 99)
			{
				expGauge.fillAmount = 1;
			}
			else
			{
				var hotokeLevelMasterNow = MasterDataManager.Data.HotokeLevel.Find(each => each.level == data.data.level);
				var hotokeLevelMasterNext = MasterDataManager.Data.HotokeLevel.Find(each => each.level == data.data.level + 1);
				if (hotokeLevelMasterNext != null)
				{
					// Progress within the current level: with a level threshold of 100, a next
					// threshold of 300 and own exp of 200, the gauge is (200-100)/(300-100) = 0.5
					// and 100 is left to the next level.
					expGauge.fillAmount = (float)((float)data.data.exp - (float)hotokeLevelMasterNow.exp) / ((float)hotokeLevelMasterNext.exp - (float)hotokeLevelMasterNow.exp);
					next_exp_temp = hotokeLevelMasterNext.exp - data.data.exp;
				}
				else
				{
					expGauge.fillAmount = 1;
				}
			}

			if (nextExp != null)
			{
				nextExp.text = next_exp_temp.ToString();
			}


			pollutionText.text = (data.CurrentPollution.ToString() + "/" + data.data.pollution_max.ToString());
			// Fill is current over maximum, e.g. 30 of 120 gives 0.25.
			pollutionGauge.fillAmount = (float)data.CurrentPollution / (float)data.data.pollution_max;
			if (rarityIcon != null)
			{
				rarityIcon.sprite = Brasatia.Hotoke.GetRarityIcon(data.Rarity);
				rarityIcon.SetNativeSize();
			}

			// The effect is shown only when a holder is set, eventflag is on and the current event
			// lists this hotoke as a target.
			if (limitedEffectHolder != null && eventflag)
			{
				var eventId = Brasatia.Common.Master.EventMaster.GetCurrentEventId;

				if (EventLimitedEffect.GetSpecialEffectTarget(eventId, data.data.hotoke_id, Brasatia.Common.Master.EventLimitedEffectMaster.SourceType.HOTOKE))
				{
					var limitedEffect = EventLimitedEffect.GetSpecialEffect(limitedEffectHolder);
					limitedEffect.SetActive(true);
					limitedEffect.GetComponent<Animator>().speed = 1;
				}
			}

		}


	}

	public class PartySlectController : Brasatia.Common.ElementList<PartyMemberElement, HotokeData>
	{
		public PartySlectView partySelectView;
		public QuestModel model;
		QuestData questData;

		public override void Initialize()
		{
			partySelectView.formationButton.onClick.AddListener(() =>
			{
				CalbeTia.Manager.SceneSystemManager.ChangeScene("Formation");
			});
			partySelectView.returnButton.onClick.AddListener(() => Return());
			partySelectView.sallyButton.onClick.AddListener(() => SendSallyRequest());
			// Set before Initialize so the tab starts on the first party.
			partySelectView.partySelectTab.defaultSelectIndex = 0;
			partySelectView.partySelectTab.Initialize();
			partySelectView.partySelectTab.OnTabSelect.Subscribe(selectIdx =>
			{
				UpdatePartyMember(CurrentSelectPartyNo());
			}).AddTo(this);
		}

		private void SendSallyRequest()
		{
			model.SendSallyRequest(questData, CurrentSelectPartyNo());
		}

		int CurrentSelectPartyNo()
		{
			// Tab index 0 is party 1.
			return partySelectView.partySelectTab.CurrentSelectIndex + 1;
		}

		void Return()
		{
		}

		public void Show(QuestData questData)
		{
			this.questData = questData;
			UpdatePartyMember(CurrentSelectPartyNo());
		}

		void UpdatePartyMember(int partyNo)
		{
			var data = model.GetPartyHotokeList(partyNo);
		}
	}
}

public class PartySlectView
{
	public UnityEngine.GameObject contens;
	public UnityEngine.GameObject partyMemberHolder;
	public UnityEngine.UI.Button formationButton;

	public Button sallyButton;
	public TabController partySelectTab;

	public UnityEngine.UI.Button returnButton;
}
