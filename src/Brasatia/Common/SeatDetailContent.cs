/*
 * Fills a seat detail panel from a SeatData: the name, a label picked by the seat master's type,
 * the skill description, a fresh seat icon and, when a hotoke is equipped on the seat, that
 * hotoke's icon. SeatEffectText maps type ids to labels. LoadSeatData replaces the first child
 * under each icon holder on every new seat, so repeated calls do not pile up icons.
 */
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    public class SeatEffectText
    {
        public static Dictionary<int, string> effectTexts = new Dictionary<int, string>()
        {
            { 1, "生命力アップ" },
            { 2, "攻撃力アップ" },
            { 3, "防御力アップ" },
            { 4, "神通攻撃力アップ" },
            { 5, "功徳値アップ" },
            { 6, "開帳・開悟素材獲得量アップ" },
            { 7, "縁獲得量アップ" },
            { 8, "仏経験値獲得量アップ" },
            { 9, "堂守経験値獲得量アップ" },
            { 10, "イベントPt獲得量アップ" }
        };

        /// <summary>
        /// Returns string.Empty for ids with no entry, such as 0 or 11, so an unknown type shows a
        /// blank label.
        /// </summary>
        public static string GetTargetEffectText(int effectId)
        {
            return effectTexts.ContainsKey(effectId) ? effectTexts[effectId] : string.Empty;
        }
    }


    public class SeatDetailContent : MonoBehaviour
    {
        public GameObject seatHotokedata;
        public HotokeIcon hotokeIcon;
        public Text seatName;
        public Text seatDescription;
        public Transform seatIconBase;
        public Text effectText;
        public SeatIcon seatIcon;

        private SeatData seatData = null;

        public void LoadSeatData(SeatData data)
        {
            // This is a reference comparison, so reloading the same object is skipped. Because the
            // field starts null, passing null on the first call also returns here.
            if (this.seatData == data)
            {
                return;
            }
            this.seatData = data;

            //Load Seat Name. 
            this.seatName.text = this.seatData.GetMasterData().name;
            // The seat master's skill_id is wrapped in SkillData only to read its Description,
            // which goes into effectText below; the type-based label goes into seatDescription.
            SkillData skillDatum = new SkillData(this.seatData.GetMasterData().skill_id);

            //Load Seat Description.
            this.seatDescription.text = SeatEffectText.GetTargetEffectText(this.seatData.GetMasterData().type);

            //Load Effect.
            this.effectText.text = skillDatum.Description;

            // A new clone of the icon template is made on each load, and the holder's previous
            // first child is destroyed. Destroy takes effect at frame end, so the old icon is
            // still a child when the clone is parented, but only the clone remains afterwards.
            SeatIcon seatIconClone = Object.Instantiate<SeatIcon>(this.seatIcon);
            seatIconClone.Load(this.seatData);
            if (this.seatIconBase.childCount > 0)
            {
                GameObject.Destroy(this.seatIconBase.GetChild(0).gameObject);
            }
            seatIconClone.gameObject.transform.SetParent(this.seatIconBase);
            seatIconClone.transform.localScale = Vector3.one;
            seatIconClone.transform.localPosition = Vector3.zero;
            // Forces the clone to 206 by 206 regardless of the template's own size.
            seatIconClone.GetComponent<RectTransform>().sizeDelta = new Vector2(206, 206);

            //Load Hotoke Equipped.
            if (this.seatData.IsEquip == 1)
            {
                HotokeIcon hotokeIconClone = UnityEngine.Object.Instantiate<HotokeIcon>(this.hotokeIcon);
                // Finds the owned hotoke by the seat's EquippedHotokeId; First throws if the
                // player's hotoke list has no such id.
                UserHotoke userHotoke = CalbeTia.Object.SingletonObject<GameData>.Instance.hotoke.First((a) => a.hotoke_id == seatData.EquippedHotokeId);
                HotokeData hotokeData = new HotokeData(userHotoke);
                hotokeIconClone.Load(hotokeData, true, true);
                if (this.seatHotokedata.transform.childCount > 0)
                {
                    GameObject.Destroy(this.seatHotokedata.transform.GetChild(0).gameObject);
                }
                hotokeIconClone.transform.SetParent(this.seatHotokedata.transform);
                hotokeIconClone.transform.localScale = Vector3.one;
                hotokeIconClone.transform.localPosition = Vector3.zero;
            }
            else
            {
                // When IsEquip is anything other than 1, this removes a hotoke icon left over from
                // a previously shown seat.
                if (this.seatHotokedata.transform.childCount > 0)
                {
                    GameObject.Destroy(this.seatHotokedata.transform.GetChild(0).gameObject);
                }
            }
        }
    }
}
