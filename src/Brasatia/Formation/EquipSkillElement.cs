/*
 * Renders one list row for a hotoke, showing the equipment in its first equip slot and that
 * equipment's skill. SetData picks one of three layouts by toggling the three backgrounds and the
 * content group. No hotoke shows only the empty background; a hotoke whose slot 1 serial ID is 0
 * shows the no-equip background with the portrait; an equipped hotoke shows the base background
 * with the equip icon, equipment name, skill name, cost and description. Initialize prepares the
 * portrait size and the equip icon that SetData later fills.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Brasatia.Common;

namespace Brasatia.Formation {
    public class EquipSkillElement : Element<HotokeData> {

        // ほとけ画像ホルダー
        [SerializeField]
        public HotokePortraitImage hotokeImage;

        // コンテンツ
        [SerializeField]
        public GameObject contens;

        // 代表枠シンボル
        [SerializeField]
        public Image leaderSymbol;

        // 装備名
        [SerializeField]
        public Text equipName;

        // スキル名
        [SerializeField]
        public Text skillName;

        // スキルコスト
        [SerializeField]
        public Text skillCost;

        // スキル説明
        [SerializeField]
        public Text skillDescription;

        [SerializeField]
        public Image baseBG;
        [SerializeField]
        public Image emptyBG;
        [SerializeField]
        public Image noequipBG;
        [SerializeField]
        public CommonEquipIconElement equipIcon;
        

        public override void Clear() {
        }

        public override void Initialize() {
            // The portrait size is set before the base initialization, so every later Load uses
            // the small size.
            hotokeImage.size = AssetBundleLoadImage.Size.small;
            equipIcon.Initialize();
            base.Initialize();
        }

        public override void SetData(HotokeData data) {
            if (data != null) {
                hotokeImage.Id = data.HotokeID;
                hotokeImage.Load();
                int equipSerialID = data.GetEquipSerialID(HotokeData.EquipSlotID.slotID_1);
                // A serial ID of 0 is treated as an empty slot. The text fields are left as they
                // were and are only hidden along with the content group.
                if (equipSerialID == 0) {
                    this.contens.SetActive(false);
                    this.emptyBG.gameObject.SetActive(false);
                    this.baseBG.gameObject.SetActive(false);
                    this.noequipBG.gameObject.SetActive(true);
                }
                else {
                    this.emptyBG.gameObject.SetActive(false);
                    this.baseBG.gameObject.SetActive(true);
                    this.noequipBG.gameObject.SetActive(false);
                    this.contens.SetActive(true);
                    // The equipment record is looked up in the shared game data by serial ID and
                    // wrapped in EquipData. Its skill data feeds the three skill texts below.
                    EquipData equipData = new EquipData(CalbeTia.Object.SingletonObject<GameData>.Instance.equip.Find(equip => equip.serial_id == equipSerialID));
                    equipIcon.SetData(equipData);
                    equipName.text = equipData.EquipName;
                    skillName.text = equipData.GetSkillData().Name;    
                    // The cost is shown as the number followed by the turn label, so a cost of 3
                    // becomes "3ターン".
                    skillCost.text = equipData.GetSkillData().Cost + "ターン";
                    skillDescription.text = equipData.GetSkillData().Description;
                }
            }
            else {
                this.emptyBG.gameObject.SetActive(true);
                this.baseBG.gameObject.SetActive(false);
                this.noequipBG.gameObject.SetActive(false);
                hotokeImage.gameObject.SetActive(false);
                this.contens.SetActive(false);
            }
        }
    }
}
