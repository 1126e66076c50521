/*
 * Fills one equip's panel in a detail popup from an EquipData. It shows the name, the level as
 * current over max, attack and defence, and the skill's name, cost and description. It also loads
 * the icon at size M with its rarity frame, rarity icon and protected mark.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    /// <summary>
    /// 詳細ポップアップの神通１件分の表示（SeatDetailContentの神通版）
    /// </summary>
    public class EquipDetailContent : MonoBehaviour
    {
        public Text equipName;
        public Text level;
        public Text atk;
        public Text def;
        public Text skillName;
        public Text skillCost;
        public Text skillDescription;
        public EquipIcon equipIcon;
        // 覚醒タブ（所持していない神通では隠す）
        public GameObject awakeTabGroup;

        private EquipData equipData = null;

        /// <summary>
        /// Passing the instance already shown returns at once, so the icon is not reloaded.
        /// </summary>
        public void LoadEquipData(EquipData data)
        {
            // Compared by reference, so a different instance with equal contents still redraws.
            if (this.equipData == data)
            {
                return;
            }
            this.equipData = data;

            this.equipName.text = data.EquipName;
            this.level.text = data.Level + "/" + data.MaxLevel;
            this.atk.text = data.Atk.ToString();
            this.def.text = data.Def.ToString();

            var skill = data.GetSkillData();
            this.skillName.text = skill.Name;
            this.skillCost.text = skill.Cost.ToString();
            this.skillDescription.text = skill.Description;

            this.equipIcon.Load(data);
            // The rarity frame and rarity icon are switched on before their images are set, so
            // both show whatever state the icon was in before.
            this.equipIcon.rarityFlame.gameObject.SetActive(true);
            this.equipIcon.rarityImage.gameObject.SetActive(true);
            this.equipIcon.SetRarityFrame(data.data, Brasatia.Partner.SIZE.M);
            this.equipIcon.SetRarityIcon(data.data, Brasatia.Partner.SIZE.M);
            // The mark shows only when IsProtected equals 1.
            this.equipIcon.protectedMark.gameObject.SetActive(data.IsProtected == 1);
        }
    }
}
