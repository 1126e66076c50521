/*
 * Fills the detail panel for one piece of equipment with its name, level out of maximum, attack,
 * defense, the linked hotoke's name and two turn counts. It also creates the single equipment icon
 * shown in the panel on demand. SetEquipIcon loads the prefab from the common prefab bundle only
 * if none is assigned. It instantiates only when no icon exists yet, so repeated calls reuse one
 * icon.
 */
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Partner
{
    public class PartnerJintsu : MonoBehaviour
    {

        public EquipIcon equipIconPref;
        public EquipIcon equipIcon;
        public RectTransform equipIconHolder;
        public RectTransform jintsuImageRect;
        public Button jintsuDecisionButton;
        public Image decisionButtonImage;
        public Text jintsuNameText;
        public Text levelText;
        public Text atkText;
        public Text defText;
        public Text equipHotoke;
        public Text infoText;
        public Text turnText;
        public Text stateTurnText;

        public void SetStatusText(EquipData equip)
        {
            jintsuNameText.text = equip.EquipName;
            // For example, Level 3 with MaxLevel 10 shows "3/10".
            levelText.text = $"{equip.Level}/{equip.MaxLevel}";
            atkText.text =equip.Atk.ToString();
            defText.text = equip.Def.ToString();


            var jintsu = MasterDataManager.Data.Hotoke.FirstOrDefault(a => a.hotoke_id == equip.JintsuHotokeID);
            // When no master hotoke matches JintsuHotokeID, the field is cleared so it does not
            // keep a previous equipment's name.
            if (jintsu != null)
            {
                equipHotoke.text = jintsu.name;
            }
            else
            {
                equipHotoke.text = string.Empty;
            }
            // Cost fills turnText and Turn fills stateTurnText, each followed by the turn suffix.
            turnText.text = $"{equip.Cost}ターン";
            stateTurnText.text = $"{equip.Turn}ターン";
        }

        public void SetEquipIcon()
        {
            if (equipIconPref == null)
            {
                var prefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "EquipIconPrefab");
                equipIconPref = prefab.GetComponent<EquipIcon>();            
            }
            if(equipIcon == null)
            {
                equipIcon = Instantiate<EquipIcon>(equipIconPref, equipIconHolder);
            }
        }
    }
}
