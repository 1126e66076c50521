/*
 * Drives the detail panel for the selected hotoke on the upgrade screen. Initialize must run
 * first: it attaches the confirm sound, creates the icon under its holder and then calls SetUp.
 * SetUp hides the confirm button and blanks every text field and the gauge.
 * UpdateSelectHotokeDetail later fills those same fields from one HotokeData and shows the button,
 * panel and icon, and calling SetUp again returns the panel to its empty state.
 */
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Upgrade
{
    public class UpgradeHotokeListView : HotokeListViewBase
    {
        /// <summary>
        /// 合成ボタン
        /// </summary>
        public Button confrimButton;

        /// <summary>
        /// 選択した仏の数
        /// </summary>
        public Text hotokeNum;

        [Header("Hotoke Detail")]
        /// <summary>
        /// 仏の名前
        /// </summary>
        public Text hotokeName;

        /// <summary>
        /// 仏の詳細表示
        /// </summary>
        public GameObject hotokeDetail;

        /// <summary>
        /// 仏アイコンのホルダー
        /// </summary>
        public GameObject hotokeHolder;

        /// <summary>
        /// 仏のアイコン
        /// </summary>
        public HotokeIcon hotokeIcon;

        /// <summary>
        /// 円形のパーセント+
        /// </summary>
        public Text percent;

        // 汚染度
        public Text pollution;

        /// <summary>
        /// 攻撃力
        /// </summary>
        public Text atk;

        /// <summary>
        /// HP
        /// </summary>
        public Text hp;

        /// <summary>
        /// 防御力
        /// </summary>
        public Text def;

        /// <summary>
        /// クリティカル
        /// </summary>
        public Text cri;

        /// <summary>
        /// 縁起物Gauge
        /// </summary>
        public Image mandalaProglessGauge;

        public void Initialize()
        {
            confrimButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);

            // Replaces whatever icon was assigned in the inspector with a new instance parented to
            // hotokeHolder; SetUp and UpdateSelectHotokeDetail both work on this instance, so they
            // need Initialize to have run.
            hotokeIcon = Instantiate(hotokeIconPref, hotokeHolder.transform);
            hotokeIcon.transform.localPosition = Vector3.zero;
            hotokeIcon.transform.localScale = new Vector3(1.3f, 1.3f, 0);

            SetUp();
        }

        public void SetUp()
        {
            // The button stays hidden until a hotoke is shown, so nothing can be confirmed from an
            // empty panel.
            confrimButton.gameObject.SetActive(false);

            // Resets the party and gray-out states along with the content, so a reused icon
            // carries none of the previous selection's flags.
            hotokeIcon.Clear();
            hotokeIcon.SetInsideParty(false);
            hotokeIcon.SetGrayOut(false);

            hotokeName.text = string.Empty;
            percent.text = string.Empty;
            pollution.text = string.Empty;
            atk.text = string.Empty;
            hp.text = string.Empty;
            def.text = string.Empty;
            cri.text = string.Empty;

            // Image.fillAmount runs from 0 to 1, so zero empties the gauge.
            mandalaProglessGauge.fillAmount = 0;
        }

        public void UpdateSelectHotokeDetail(HotokeData hotokeData)
        {
            confrimButton.gameObject.SetActive(true);

            hotokeDetail.SetActive(true);

            hotokeName.text = hotokeData.GetMasterData().name;
            percent.text = hotokeData.data.mandala_progress.ToString();
            pollution.text = hotokeData.data.pollution_max.ToString();
            atk.text = hotokeData.AtkTotal.ToString();
            hp.text = hotokeData.BattleHP.ToString();
            def.text = hotokeData.DefTotal.ToString();
            cri.text = hotokeData.CriTotal.ToString();

            // mandala_progress is read as a percentage, so 45 gives a fill of 0.45; the float
            // divisor forces float division.
            mandalaProglessGauge.fillAmount = hotokeData.data.mandala_progress / 100f;

            hotokeIcon.Load(hotokeData, true, true);
            hotokeIcon.gameObject.SetActive(true);
        }
    }
}
