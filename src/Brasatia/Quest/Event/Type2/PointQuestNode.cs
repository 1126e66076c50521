/*
 * One selectable quest node in the point quest row. SetData shows the quest name when a label is
 * wired, plus the pollution value, and always starts unselected. Select toggles the frame and
 * Selected, and PointQuestView keeps exactly one node selected; Clear hides the contents and
 * disables the Button.
 */
using UnityEngine;

using UnityEngine.UI;
using CalbeTia;
using Brasatia.Common.Master;
using UniRx;
using Brasatia.Quest;
namespace Brasatia.Quest.Event.Type2
{
    public class PointQuestNode : MonoBehaviour
    {
        public int Num
        {
            get;
            set;
        }

        public EventQuestData Data
        {
            get;
            private set;
        }

        public bool Selected
        {
            get;
            private set;
        }

        public GameObject contens;
        public Text questName;
        public GameObject selectFrame;

        public Text pollution;

        public Button button;

        public void SetData(EventQuestData data)
        {
            Data = data;
            if (questName != null)
            {
                questName.text = Data.QuestName();
            }
            // Unlike questName, the pollution label must be wired.
            pollution.text = data.Pollution().ToString();

            Select(false);

        }

        public void Clear()
        {
            Data = null;
            contens.SetActive(false);
            this.GetComponent<Button>().enabled = false;
        }

        public void Select(bool val)
        {
            Selected = val;
            selectFrame.SetActive(val);
        }



    }
}
