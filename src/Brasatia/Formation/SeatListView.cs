/*
 * Holds the references for the seat-equip screen and shows the name and skill text of the chosen
 * seat. Initialize resets the slot dictionary, initializes the seat list and clears the texts.
 * UpdateText either clears the text and the stored seat when given null, or stores the seat and
 * shows its name and skill description.
 */
using System.Collections.Generic;
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
namespace Brasatia.Formation
{
    public class SeatListView : MonoBehaviour
    {
        public SeatIconSlot seatIconPref;
        public GameObject seatInventolyHolder;
        public GameObject seatSlotHolder;
        public Button recommendedButton;
        public Button cancelButton;
        public Button returnButton;
        public Button decisionButton;
        public Button HelpButton;
        public HotokePortraitImage characterImage;
        public SeatList seatList;
        public Text seatNumText;
        
        public SeatDetailPopUp seatDetailPopupPref;

        public SeatDetailPopUp seatDetailPopup;

        public Dictionary<HotokeData.SeatSlotID, SeatIconSlot> seatSlotIconBuffer = new Dictionary<HotokeData.SeatSlotID, SeatIconSlot>();
        
        public SeatData seatData { get; private set; }

        [Header("Description")]
        public Text seatName;
        public Text seatDescription;

        public void Initialize()
        {
            // A new dictionary is created so that slot icons from an earlier setup are not kept.
            seatSlotIconBuffer = new Dictionary<HotokeData.SeatSlotID, SeatIconSlot>();
                
            seatList.Initialize();
            seatNumText.text = string.Empty;
            SetUpDescription();
        }

        private void SetUpDescription()
        {
            seatName.text = string.Empty;
            seatDescription.text = string.Empty;
        }
        
        public void UpdateText(SeatData seatData)
        {
            if (seatData == null)
            {
                this.seatData = null;
                SetUpDescription();
                return;
            }

            this.seatData = seatData;

            seatName.text = seatData.Name;
            // The description is that of the seat's skill, found through the skill_id in the
            // seat's master data.
            SkillData skillData = new SkillData(seatData.GetMasterData().skill_id);
            seatDescription.text = skillData.Description;
        }
    }
}
