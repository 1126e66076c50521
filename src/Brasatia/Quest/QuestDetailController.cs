/*
 * Shows one quest's details and lets the player pick a party and send it out. SetUp must run
 * first: it fills the labels, grade, difficulty stars and guest icon from the AbstractQuestData,
 * restores the last used party tab, and wires the tab and button subscriptions. A party tab change
 * goes through SelectParty into UpdateElement, which rebuilds the member elements. SettingElement
 * then draws each slot's leader mark and experience gauge against the selected party. The sally
 * button runs SendSallyRequest, which checks the leader and pollution before handing the request
 * to the QuestModel. The return button runs the caller's ReturnAction once and destroys the
 * object.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using UniRx;
using CalbeTia.Manager;
using Brasatia.Protocol.Party;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Inventory;

namespace Brasatia.Quest
{
	/// <summary>
	/// Lists the selected party's members as PartyMemberElement items built from HotokeData.
	/// </summary>
	public class QuestDetailController : ElementList<PartyMemberElement, HotokeData>
	{
		public FormationTransitionPopup formationTransitionPopupPref;
		public PollutionTransitionPopup PollutionTransitionPopupPref;
		public Button returnButton;
		public Text eventName;
		public Text questName;
		public QuestModel model;
		/// <summary>
		/// When true, the party tabs and formation button are hidden, and members come from the
		/// character quest master instead of a saved party.
		/// </summary>
		public bool IsCharacterQuest;
		public Text questPollutionText;
		public ElementSymbolImage questElementImage;
		public GameObject difficulityHolder;
		public List<Image> difficulty;
		public Sprite difficulityNone;
		public Sprite difficulityHalf;
		public Sprite difficulityFull;
		public Sprite[] gradeSprites;
		public Image gradeImage;
		public Image eventImage;
		public GameObject guestHotokeIconHolder;
		public Text route;

		/// <summary>
		/// Set by SetUp; SelectParty and SendSallyRequest read it, so they rely on SetUp having
		/// run.
		/// </summary>
		private AbstractQuestData questData;
		/// <summary>
		/// PlayerPrefs key holding the zero-based tab index of the last party sent out.
		/// </summary>
		private readonly string LATEST_SALLY_PARTY_INDEX = "latest_sally_party_index";
		public TabController partySelectTab;
		public HotokeIcon hotokeIconPref;

		private HotokeIcon guestHotokeIcon;
		public Button formationButton;
		public Button sallyButton;

		/// <summary>
		/// Invoked at most once by Return, which clears it after the call.
		/// </summary>
		public System.Action ReturnAction;

		/// <summary>
		/// Copied onto each element's eventflag in SettingElement.
		/// </summary>
		private bool isEventDetail = false;

		public void SetUp(AbstractQuestData questData, bool isEvent = false) {
			this.questData = questData;
			isEventDetail = isEvent;

			if (eventName != null) {
				eventName.text = questData.EventName();
			}

			questName.text = questData.QuestName();

			questPollutionText.text = questData.Pollution().ToString();
			questElementImage.Id = questData.EnemyAttribute();
			questElementImage.Load();

			if (gradeImage != null) {
				// Grades start at 1, so grade 1 takes gradeSprites[0]; a grade below 1 or above
				// the array length falls outside the array.
				gradeImage.sprite = gradeSprites[questData.Grade() - 1];
			}

			if (eventImage != null) {
				int eventType = EventMaster.GetCurrentEventType;
				var spriteData = AssetBundleManager.LoadAsset<UnityEngine.U2D.SpriteAtlas>(AssetbundleID.QUEST_EVENT(eventType), string.Format("QuestEventType{0}", eventType));
				Sprite eventSprite = spriteData.GetSprite("event_banner_result");
				if (eventSprite != null) {
					eventImage.sprite = eventSprite;
				}
			}

			// The saved index is used only once the sally tutorial is cleared and a value was
			// stored; otherwise the first tab, 0, is chosen.
			partySelectTab.defaultSelectIndex = PlayerPrefs.HasKey(LATEST_SALLY_PARTY_INDEX) && GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SALLY) ? PlayerPrefs.GetInt(LATEST_SALLY_PARTY_INDEX) : 0;//セットアップをしないと初期データが入らない
			partySelectTab.Initialize();
			if (!IsCharacterQuest) {
				// Each tab selection rebuilds the member list; the subscription lives as long as
				// this component.
				partySelectTab.OnTabSelect.Subscribe(idx => {
					SelectParty(idx);
				}).AddTo(this);
			}
			else {
				partySelectTab.gameObject.SetActive(false);
				formationButton.gameObject.SetActive(false);
			}
			if (guestHotokeIconHolder != null) {
				if (questData.GuestHotokeID() != 0) {
					// The holder's parent is toggled, so the whole guest area shows only when the
					// quest has a guest.
					guestHotokeIconHolder.transform.parent.gameObject.SetActive(true);
					guestHotokeIcon = Instantiate(hotokeIconPref, guestHotokeIconHolder.transform);
					guestHotokeIcon.Load(MasterDataManager.Data.Hotoke.Find(each => each.hotoke_id == questData.GuestHotokeID()), false);
				}
				else {
					guestHotokeIconHolder.transform.parent.gameObject.SetActive(false);
				}
			}

			SetDifficulity(questData.Difficulty());

			if (route != null) {
				route.text = questData.RouteNum + "/" + questData.RouteMax();
			}

			// Fills the member list for the starting tab directly rather than waiting for a tab
			// event.
			SelectParty(partySelectTab.defaultSelectIndex);

			EventQuestContinueData continueData = CalbeTia.Object.SingletonObject<EventQuestContinueData>.Instance;
			// A continuing event quest gets the continue button art; every other case gets the
			// leave art, with the tap and done sprites taken from the same atlas.
			if (this.questData.IsEvent() && continueData.isContinue) {
				AssetExtension.SetSpriteByAsset(sallyButton.GetComponent<Image>(), AssetbundleID.QUEST, "continue_btn_mdl", "Quest_LQ_Bilinear");
				var atlas = AssetBundleManager.LoadAsset<UnityEngine.U2D.SpriteAtlas>(AssetbundleID.QUEST, "Quest_LQ_Bilinear");
				var spriteState = sallyButton.spriteState;
				spriteState.highlightedSprite = atlas.GetSprite("continue_btn_mdl_tap");
				spriteState.pressedSprite = atlas.GetSprite("continue_btn_mdl_done");
				sallyButton.spriteState = spriteState;
			}
			else {
				AssetExtension.SetSpriteByAsset(sallyButton.GetComponent<Image>(), AssetbundleID.QUEST, "leave_btn_mdl", "Quest_LQ_Bilinear");
				var atlas = AssetBundleManager.LoadAsset<UnityEngine.U2D.SpriteAtlas>(AssetbundleID.QUEST, "Quest_LQ_Bilinear");
				var spriteState = sallyButton.spriteState;
				spriteState.highlightedSprite = atlas.GetSprite("leave_btn_mdl_tap");
				spriteState.pressedSprite = atlas.GetSprite("leave_btn_mdl_done");
				sallyButton.spriteState = spriteState;
			}

			StartCoroutine(AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.COMMON }, false));

			sallyButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			sallyButton.OnClickAsObservable().Subscribe(_ => {
				SendSallyRequest();
			}).AddTo(this);

			returnButton.SetPlaySE(SeId.ID_00002_CANCEL);
			returnButton.OnClickAsObservable().Subscribe(_ => {
				Return();
			}).AddTo(this);

			formationButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			formationButton.OnClickAsObservable().Subscribe(_ => {
				SceneSystemManager.ChangeScene(SceneID.FORMATION);
			}).AddTo(this);
		}


		/// <summary>
		/// 選択スロットを作成
		/// </summary>
		/// <param name="idx">Index.</param>
		private void SelectParty(int idx) {
			// Tabs are zero-based while party numbers start at 1: tab 0 reads party 1.
			int tabIndex = idx + 1;
			if (!IsCharacterQuest) {
				UpdateElement(model.GetPartyHotokeList(tabIndex), true);
			}
			else {
				var charQuestData = questData as CharacterQuestData;
				int hotokeID = charQuestData.GetMaster().hotoke_id;
				UpdateElement(model.GetCharQuestHotokeList(hotokeID, charQuestData.GetMaster().hotoke_level), true);
			}
		}

		/// <summary>
		/// クエストの難易度の星を表示する
		/// </summary>
		/// <param name="difficultyNum">Difficulty number.</param>
		private void SetDifficulity(int difficultyNum) {
			// 努力目標の星を出す
			for (int i = 1; i <= difficulty.Count; i++) {
				// Each star i stands for the values 2i-1 (half) and 2i (full); with three stars
				// and difficulty 5, stars 1 and 2 are full and star 3 is half.
				if (difficultyNum >= i * 2) {
					difficulty[i - 1].sprite = this.difficulityFull;
				}
				else if (difficultyNum == (i * 2) - 1) {
					difficulty[i - 1].sprite = this.difficulityHalf;
				}
				else {
					difficulty[i - 1].sprite = this.difficulityNone;
				}
			}
		}


		/// <summary>
		/// 方円リストのUpdateElement
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="refreshSelect">If set to <c>true</c> refresh select.</param>
		public override void UpdateElement(List<HotokeData> list, bool refreshSelect = true) {
			// DataList keeps the unsorted list, while the displayed elements follow GetSortList's
			// order.
			DataList = list;
			var sortedList = GetSortList(list);
			// Old elements are destroyed and the buffer emptied, so base.UpdateElement builds a
			// fresh set instead of reusing them.
			foreach (var element in elementBuffer) {
				Destroy(element.gameObject);
			}
			elementBuffer.Clear();
			base.UpdateElement(sortedList, refreshSelect);
		}

		/// <summary>
		/// 選択メソッド　パーティ側の選択メソッドは使用してません
		/// </summary>
		/// <param name="element">Element.</param>
		protected override void SelectElement(PartyMemberElement element) { }

		/// <summary>
		/// 方円の表示
		/// </summary>
		/// <param name="element">Element.</param>
		/// <param name="data">Data.</param>
		protected override void SettingElement(PartyMemberElement element, HotokeData data) {
			element.eventflag = isEventDetail;
			base.SettingElement(element, data);
			// A slot's number is its position in elementBuffer plus one; the slot matching the
			// party's leader_slot shows only the leader mark, and the others show the member or
			// empty mark depending on data.
			element.partyMemberSymbol.gameObject.SetActive(data != null && model.GetPartyData(partySelectTab.CurrentSelectIndex + 1).data.leader_slot != elementBuffer.IndexOf(element) + 1);
			element.partyMemberEmptySymbol.gameObject.SetActive(data == null && model.GetPartyData(partySelectTab.CurrentSelectIndex + 1).data.leader_slot != elementBuffer.IndexOf(element) + 1);
			element.emptyBG.SetActive(data == null);
			element.partyLeaderSymbol.gameObject.SetActive(model.GetPartyData(partySelectTab.CurrentSelectIndex + 1).data.leader_slot == elementBuffer.IndexOf(element) + 1);
			if (data != null && !IsCharacterQuest) {
				var currentLevelData = MasterDataManager.Data.HotokeLevel.Find(each => each.level == data.Level);
				int nextLevel = data.Level + 1;
				int maxRarityLevel = Brasatia.Hotoke.GetRarityMaxLevel(data.Rarity);
				// Below the rarity cap the gauge aims at the next level; at the cap the target is
				// the current level itself.
				if (data.Level < maxRarityLevel) {
					nextLevel = data.Level + 1;
				}
				else {
					nextLevel = maxRarityLevel;
				}
				var nextLevelData = MasterDataManager.Data.HotokeLevel.Find(each => each.level == nextLevel);
				// The gauge is the share of exp earned between the two level thresholds:
				// thresholds 100 and 200 with 150 exp give 0.5.
				float current = (float)data.data.exp - (float)currentLevelData.exp;
				float to = (float)nextLevelData.exp - (float)currentLevelData.exp;
				// At the cap both thresholds match, so to is 0; when current is also 0, this
				// branch fills the gauge instead of dividing 0 by 0.
				if (current == to) {
					element.expGauge.fillAmount = 1.0f;
				}
				else {
					element.expGauge.fillAmount = current / to;
				}
				// A long press opens the common detail popup for this member at its first view.
				element.gameObject.AddComponent<UILongPress>().OnLongPress = () => {
					var popup = Instantiate(AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "HotokeDetailPopupPref"));
					HeaderManager.SetFrontUI(popup);
					var controller = popup.GetComponent<Brasatia.Inventory.HotokeDetailPopup>();
					controller.SetHotokeData(data);
					controller.Initialize();
					controller.ViewHotokeDetail(0);
				};
			}
		}

		/// <summary>
		/// パーティIDとクエストIDを使ってRequestを作る
		/// </summary>
		private void SendSallyRequest() {
			if (IsCharacterQuest) {
				SendCharQuestSallyRequest();
				return;
			}

			// The tab is remembered before the checks, so it is saved even when a popup blocks the
			// sally.
			PlayerPrefs.SetInt(LATEST_SALLY_PARTY_INDEX, partySelectTab.CurrentSelectIndex);
			int leaderSlot = model.GetPartyData(partySelectTab.CurrentSelectIndex + 1).data.leader_slot;
			// リーダーが空いていたら出撃できない
			if (model.GetPartyData(partySelectTab.CurrentSelectIndex + 1).GetSlotData(leaderSlot).data.hotoke_id == 0) {
				var popup = Instantiate(formationTransitionPopupPref);
				HeaderManager.SetFrontUI(popup.gameObject);
				// Zeroing both offsets stretches the popup over its anchor area.
				var rect = popup.GetComponent<RectTransform>(); var v = Vector2.zero; popup.GetComponent<RectTransform>().offsetMax = rect.offsetMin = v;
				popup.Initialize();
			}
			else if (!model.GetPartyHotokeList(partySelectTab.CurrentSelectIndex + 1).Where(hotoke => hotoke != null).All(hotoke => hotoke.CurrentPollution >= questData.Pollution())) {
				var popup = Instantiate(PollutionTransitionPopupPref);
				HeaderManager.SetFrontUI(popup.gameObject);
				var rect = popup.GetComponent<RectTransform>(); var v = Vector2.zero; popup.GetComponent<RectTransform>().offsetMax = rect.offsetMin = v;
				popup.Initialize();
			}
			else {
				if (questData.IsEvent()) {
					// Only this branch sends a request; event quests take the event request path
					// with the same 1-based party number.
					model.SendEventSallyRequest((Brasatia.Quest.Event.EventQuestData)questData, partySelectTab.CurrentSelectIndex + 1);
				}
				else {
					model.SendSallyRequest((QuestData)questData, partySelectTab.CurrentSelectIndex + 1);
				}
			}
		}

		/// <summary>
		/// パーティIDとクエストIDを使ってRequestを作る
		/// </summary>
		private void SendCharQuestSallyRequest() {
			// Character quests pass only the quest data, with no party number.
			model.SendCharQuestSallyRequest((CharacterQuestData)questData);
		}

		/// <summary>
		/// 破棄する
		/// </summary>
		private void Return() {
			if (ReturnAction != null) {
				ReturnAction();
				// Clearing the action keeps it from running again if Return is reached twice
				// before the deferred destroy takes effect.
				ReturnAction = null;
			}
			Destroy(this.gameObject);
		}
	}
}
