/*
 * Sets up the quest screen as a coroutine. It initializes the main and daily quest lists, the area
 * list and the quest-type tab, then opens a mission window whenever either quest list reports a
 * mission selection. When an event is running, it loads the event top view and banner from that
 * event's asset bundle, gives the top view the shared model and waits for its initialization. When
 * a hotoke focus is set, it instantiates and initializes the hotoke controller. Each mission
 * window is created fresh from a prefab and brought to the front through HeaderManager.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using Brasatia.Quest.Event;
using Brasatia.Quest.Hotoke;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Quest
{
	public class QuestView : ViewBase
	{
		public AreaNodeList areaNodeListView;

		public GameObject questNodePref;

		public GameObject questNodeHolder;

		public QuestDetailController questDetailControllerPref;

		public MainQuestList mainQuestList;

		public Brasatia.Quest.QuestDetailController questDetailController;

		public QuestMissionView questMissionViewPref;

		public GameObject questMissionViewHolder;

		public DailyQuestList dailyQuestList;

		public TabController questTypeSelectTab;

		private QuestMissionView questMissionView;

		public GameObject eventTopViewHolder;

		public AbstractEventController eventTopView;

		public GameObject eventBannerHolder;

		public Button eventBanner;

		public QuestModel model;

		public GameObject hotokeQuestTopViewHolder;

		public HotokeQuestController hotokeQuestView;

		[NonSerialized]
		public HotokeQuestController hqController;

		public GameObject hotokeQuestMissionViewHolder;

		public HotokeQuestMissionView hotokeQuestMissionViewPref;

		[NonSerialized]
		public HotokeQuestMissionView hotokeQuestMissionView;

		protected override IEnumerator Initialize()
		{
			this.mainQuestList.Initialize();
			this.dailyQuestList.Initialize();
			this.areaNodeListView.Initialize();
			this.questTypeSelectTab.Initialize();
			// AddTo(this) ends the subscription when this view's object is destroyed.
			this.mainQuestList.OnSelectMission.Subscribe(delegate(AbstractQuestData quest)
			{
				this.ShowQuestMission(quest.GetQuestMissionData<QuestMissionData>());
			}).AddTo(this);
			this.dailyQuestList.OnSelectMission.Subscribe(delegate(AbstractQuestData quest)
			{
				this.ShowQuestMission(quest.GetQuestMissionData<QuestMissionData>());
			}).AddTo(this);
			// A current event type of 0 skips all event loading.
			if (EventMaster.GetCurrentEventType != 0)
			{
				yield return StartCoroutine(AssetBundleManager.LoadAssetAsync<GameObject>(AssetbundleID.QUEST_EVENT(EventMaster.GetCurrentEventType), "TopView", delegate(GameObject obj)
				{
					this.eventTopView = UnityEngine.Object.Instantiate(obj, this.eventTopViewHolder.transform).GetComponent<AbstractEventController>();
					this.eventTopView.model = this.model;
				}));
				yield return StartCoroutine(AssetBundleManager.LoadAssetAsync<GameObject>(AssetbundleID.QUEST_EVENT(EventMaster.GetCurrentEventType), "Banner", delegate(GameObject obj)
				{
					this.eventBanner = UnityEngine.Object.Instantiate(obj, this.eventBannerHolder.transform).GetComponent<Button>();
				}));
				// Runs after both loads because the top view instance and its model are only set
				// in the first load's callback.
				yield return this.eventTopView.DoInitialize();
			}
			// hqController holds the instance, and hotokeQuestView is the prefab it is cloned
			// from.
			if (HotokeFocusMaster.GetCurrentHotokeID != 0)
			{
				this.hqController = UnityEngine.Object.Instantiate(this.hotokeQuestView, this.hotokeQuestTopViewHolder.transform);
				yield return StartCoroutine(this.hqController.Initialize());
			}
			yield return null;
		}

		private void ShowQuestMission(List<QuestMissionData> questMissionDataList)
		{
			// A new window is instantiated on each selection and the reference is overwritten; it
			// must be initialized before UpdateElement fills it.
			this.questMissionView = UnityEngine.Object.Instantiate(this.questMissionViewPref);
			HeaderManager.SetFrontUI(this.questMissionView.gameObject);
			this.questMissionView.Initialize();
			this.questMissionView.UpdateElement(questMissionDataList);
		}

		private void ShowHotokeQuestMission(List<Brasatia.Quest.Hotoke.HotokeQuestMissionData> questMissionDataList)
		{
			// Same flow as ShowQuestMission, for the hotoke mission window.
			this.hotokeQuestMissionView = UnityEngine.Object.Instantiate(this.hotokeQuestMissionViewPref);
			HeaderManager.SetFrontUI(this.hotokeQuestMissionView.gameObject);
			this.hotokeQuestMissionView.Initialize();
			this.hotokeQuestMissionView.UpdateElement(questMissionDataList);
		}

		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release()
		{
		}
	}
}
