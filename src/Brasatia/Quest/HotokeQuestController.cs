/*
 * Connects the hotoke quest view to the quest model and opens a quest detail screen when a quest
 * is chosen. Initialize must run first: it hands the model to the view, waits for the view to
 * initialize, then wires the select, mission and mission-list events. Show passes a HotokeData to
 * the view and, on quest select, builds a CharacterQuestData for the detail screen.
 */
using System.Collections;
using System.Collections.Generic;

using UniRx;
using UnityEngine;

namespace Brasatia.Quest
{
    public class HotokeQuestController : MonoBehaviour
    {
        public QuestModel model;
        public HotokeQuestView view;
        public QuestDetailController questDetailPref;
        public GameObject questDetailHolder;
        public QuestDetailController questDetailController;
        public Transform parentTransform;

        public HotokeQuestController()
        {

        }

        /// <summary>
        /// The model is assigned before DoInitialize so the view has it during its own setup, and
        /// the subscriptions come after it finishes.
        /// </summary>
        public IEnumerator Initialize()
        {
            view.model = model;
            yield return this.StartCoroutine(view.DoInitialize());

            Debug.Log("finish call initialize");

            view.selectButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            view.selectButton.OnClickAsObservable().Subscribe(_ =>
            {
                view.OnClickSelectButton();
            }).AddTo(this);

            view.missionButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            view.missionButton.OnClickAsObservable().Subscribe(_ =>
            {
                view.OnClickMissionButton();
            }).AddTo(this);

            // Forwards the chosen quest's missions to the view, typed as HotokeQuestMissionData so
            // the cast in GetQuestMissionData succeeds.
            view.OnSelectMission.Subscribe(questData =>
            {
                view.ShowQuestMission(questData.GetQuestMissionData<Hotoke.HotokeQuestMissionData>());
            }).AddTo(this);
        }

        /// <summary>
        /// Each call instantiates a new detail controller under parentTransform and overwrites
        /// questDetailController. The model and character flag are set before Initialize, and SetUp
        /// runs last.
        /// </summary>
        public void ShowQuestDetailView(CharacterQuestData charQuestData)
        {
            questDetailController = Instantiate(questDetailPref, this.parentTransform);
            questDetailController.model = this.model;
            questDetailController.IsCharacterQuest = true;
            questDetailController.Initialize();
            questDetailController.SetUp(charQuestData, false);
        }


        public void Show(Hotoke.HotokeData data)
        {
            Debug.Log("current? : " + view.OnSelectMission);
            view.SetHotokeQuestData(data);

            view.OnQuestSelect.Subscribe(quest =>
            {
                // Looks up the master row by hotoke id and the active quest's QuestID, which
                // HotokeData sets to 1. The row is then wrapped with route 1.
                var value = MasterDataManager.Data.HotokeQuest.Find(each => each.hotoke_id == data.HotokeID && each.quest_id == data.HotokeQuest.QuestID);
                var characherData = new CharacterQuestData(value, 1);
                ShowQuestDetailView(characherData);
            });
        }

    }
}
