/*
 * Shows one area entry in the area list. SetData takes the name from the area's master, picks the
 * background sprite and button interactability from the progress status, and lights a clear icon
 * for each grade whose missions are all cleared. Select toggles the selection frame along with the
 * base selection.
 */
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Quest
{
    public class AreaNode : Element<AreaData>
    {
        public GameObject contens;
        public Image BG;
        public Text questName;
        public GameObject selectFrame;
        public Image[] clearIconImageArray;
        public Sprite clearBG;
        public Sprite openBG;
        public Sprite closeBG;
        
        public override void Clear()
        {
        }

        public override void SetData(AreaData data)
        {
            Data = data;
            // The frame starts hidden; only Select shows it.
            selectFrame.SetActive(false);
            questName.text = data.GetMaster().name;
            AreaData.AreaProgressStatus areaStatus = data.GetAreaStatus();
            
            if (areaStatus == AreaData.AreaProgressStatus.StatusClear) 
            {
                BG.sprite = clearBG;
                GetComponent<Button>().interactable = true;
            }
            else if (areaStatus == AreaData.AreaProgressStatus.StatusOpen) 
            {
                BG.sprite = openBG;
                GetComponent<Button>().interactable = true;
            }
            else if (areaStatus == AreaData.AreaProgressStatus.StatusLock) 
            {
                BG.sprite = closeBG;
                GetComponent<Button>().interactable = false;
            }
            
            // Expects at least three icons, with indices 0 to 2 matching the NORMAL, ENAHNCED and
            // ULTSIMATE grades.
            clearIconImageArray[0].gameObject.SetActive(data.IsGradeQuestMissionClear((int) AbstractQuestData.QuestGrade.NORMAL));
            clearIconImageArray[1].gameObject.SetActive(data.IsGradeQuestMissionClear((int) AbstractQuestData.QuestGrade.ENAHNCED));
            clearIconImageArray[2].gameObject.SetActive(data.IsGradeQuestMissionClear((int) AbstractQuestData.QuestGrade.ULTSIMATE));
            // Resizes the image to the native size of whichever sprite was just assigned.
            BG.SetNativeSize();
        }

        public override void Select(bool val)
        {
            base.Select(val);
            selectFrame.SetActive(val);
        }
    }
}
