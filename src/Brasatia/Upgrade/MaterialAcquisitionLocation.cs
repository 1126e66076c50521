/*
 * Builds a popup that lists the quests where a given item can be obtained. Initialize chains three
 * master lookups: reward ids whose object_id matches, then square rewards with those ids, then
 * quests whose area, grade and quest id all match one of those square rewards. It sorts the quests
 * by area and writes one line per quest into the dialog text. Both buttons destroy the popup.
 */
using System.Collections.Generic;
using System.Linq;
using CalbeTia.Manager;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Upgrade {
    public class MaterialAcquisitionLocation : MonoBehaviour
    {
        public int object_id;
        public Text dialogMessageText;
        public Button closeButton;
        public Button confirmButton;

        public List<QuestMaster> questNameList = new List<QuestMaster>();

        public void Initialize(int object_id)
        {
            this.object_id = object_id;
            // The first step collects every reward_id whose reward row gives this object.
            var rewardIdList = MasterDataManager.Data.QuestReward.Where(a => a.object_id == object_id).Select(a => a.reward_id).ToList();
            var squareRewardList = MasterDataManager.Data.QuestSquareReward.Where(_ => rewardIdList.Any(id => _.reward_id == id)).ToList();
            // A quest is kept only when area_id, grade and quest_id all match a single square
            // reward, as checked by IsAnyWhere.
            questNameList = MasterDataManager.Data.Quest.Where(_ => squareRewardList.Any(r=>IsAnyWhere(_,r)) ).OrderBy(a => a.area_id).ToList();

            UpdateQuestList();

            // Listeners are added on each call, so Initialize should run once per instance.
            closeButton.onClick.AddListener(() =>
            {
                Hide();
            });

            confirmButton.onClick.AddListener(() =>
            {
                Hide();
            });
        }

        void UpdateQuestList()
        {
            var addText = new System.Text.StringBuilder();
            dialogMessageText.text = string.Empty;

            // For object_id 18 only, a fixed line is written before the quest lines.
            if (object_id == 18) addText.Append("大方丈  菩提樹\n");


            questNameList.ForEach(e =>
            {
                Debug.LogFormat("エリア名:{0}, クエスト名:{1}, クエストID:{2}-{3}",
                    MasterDataManager.Data.QuestArea.Single(a => a.area_id == e.area_id).name,
                    e.name, e.area_id, e.quest_id);

                // Single throws unless exactly one QuestArea row has this area_id. Each line is
                // the area name, four spaces, the quest name and the grade suffix.
                addText.Append(MasterDataManager.Data.QuestArea.Single(a => a.area_id == e.area_id).name);
                addText.Append("    ");
                addText.Append(e.name);
                addText.Append(GetGradeText(e, MasterDataManager.Data.QuestArea.Single(a => a.area_id == e.area_id).type));
                addText.Append("\n");
            });

            dialogMessageText.text = addText.ToString();
        }

        private bool IsNormalQuest(int type)
        {
            // ノーマルクエストじゃなければイベントクエストだとみなす
            return type == 1;
        }

        /// <summary>
        /// Returns a suffix only for type 1 areas with grade 1, 2 or 3; any other type or grade
        /// yields an empty string.
        /// </summary>
        private string GetGradeText(QuestMaster questMaster, int type)
        {
            if (IsNormalQuest(type))
            {
                switch (questMaster.grade)
                {
                    case 1:
                        return "の初";
                    case 2:
                        return "の中";
                    case 3:
                        return "の上";
                    default:
                        break;
                }
            }

            return string.Empty;
        }

        private bool IsAnyWhere(QuestMaster questMaster, QuestSquareRewardMaster questSquareMaster)
        {
            return questMaster.area_id == questSquareMaster.area_id
                   && questMaster.grade == questSquareMaster.grade
                   && questMaster.quest_id == questSquareMaster.quest_id;
        }


        /// <summary>
        /// Destroys the popup's GameObject, so each display needs a new instance.
        /// </summary>
        public void Hide() 
        {
            Destroy(gameObject);
        }
    }
}
