using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    /// <summary>
    /// コモン神坐アイコン１件分の実装（CommonEquipIconElementの神坐版）
    /// </summary>
    public class CommonSeatIconElement : Element<SeatData>
    {
        // 神坐アイコン
        public SeatIcon seatIconImage;

        /// <summary>
        /// クリア
        /// </summary>
        public override void Clear()
        {
            this.Data = null;
            seatIconImage.Clear();
        }

        /// <summary>
        /// セットフレーム
        /// </summary>
        /// <param name="data"></param>
        public override void SetData(SeatData data)
        {
            this.Data = data;
            // Load resets every overlay and restores only the protected mark.
            seatIconImage.Load(data);
            seatIconImage.IsEquipped(data.IsEquip == 1);
            seatIconImage.SetSpecialEffect();
            // Every load ends un-greyed and clickable, so callers re-apply GrayOut after SetData.
            GrayOut(false);
        }

        public override void Select(bool val)
        {
            base.Select(val);
            seatIconImage.IsSelected(val);
        }

        /// <summary>
        /// グレーアウト
        /// </summary>
        /// <param name="val"></param>
        public void GrayOut(bool val)
        {
            seatIconImage.grayOut.SetActive(val);
            GetComponent<Button>().interactable = !val;
        }

        /// <summary>
        /// スペシャル効果の表示制御
        /// </summary>
        /// <param name="showFlg"></param>
        public void ShowSpecialEffect(bool showFlg)
        {
            seatIconImage.ShowSpecialEffect(showFlg);
        }
    }
}
