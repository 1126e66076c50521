/*
 * Fills one partner icon from a HotokeMaster entry and shows or hides its status block.
 */
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Partner
{
    /// <summary>
    /// 仏情報
    /// 仏一覧上で選択状態になったか否かみるのにStatus_Exist_USE
    /// だけでは引数を作りすぎだと思ったのでBoolで分離
    /// </summary>
    public class HotokePartnerIcon : MonoBehaviour
    {
        /// <summary>
        /// inspectorのパラメータ連携
        /// </summary>
        [SerializeField] Text Name;
        [SerializeField] Text Id;
        [SerializeField] Image CharaImage;
        [SerializeField] GameObject StatusObj;
        [SerializeField] GameObject SelectFrame;
        public Brasatia.Common.Master.HotokeMaster hotokeData;
        public Button button;

        public void Load(Brasatia.Common.Master.HotokeMaster master, bool statusView = true)
        {
            this.hotokeData = master;
            // The icon is activated on every Load, even when statusView is false.
            this.gameObject.SetActive(true);
            if (statusView)
            {
                // With statusView false the image and texts keep whatever an earlier Load set, and
                // only StatusObj is hidden.
                CharaImage.SetSpriteByAsset(AssetbundleID.CHARACTER_COMMON(master.hotoke_id), "portrait_small");
                // The scale is set, not multiplied, so repeated loads keep the same size.
                this.CharaImage.transform.localScale = Vector3.one * 0.82f;
                Name.text = master.name;
                // Pads to at least three digits, so 7 becomes 007 while 1234 stays 1234.
                Id.text = string.Format("{0:D3}", master.hotoke_id);
            }
            StatusObj.SetActive(statusView);
        }
    }
}
