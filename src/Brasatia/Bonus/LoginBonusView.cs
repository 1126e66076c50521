/*
 * Shows the login bonus popup for one campaign. SetModel must supply the day rewards and loginNum
 * before UpdateView runs. UpdateView hides every panel, then feeds each day's reward into the icon
 * table of the one panel that matches the campaign: the normal panel for looping campaigns, or
 * otherwise the 8-day or 14-day special panel with its period text. Either close button hides and
 * destroys the popup.
 */
using CalbeTia;
using CalbeTia.MVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Brasatia.Bonus
{
    public class LoginBonusView : ViewBase
    {
        [SerializeField]
        private GameObject _iconObjectNomal;
        [SerializeField]
        private LoginRewardIconTable _iconTable;

        [SerializeField]
        private GameObject _iconObjectSpecial8;
        [SerializeField]
        private Text _PeriodText8;
        [SerializeField]
        private LoginRewardIconTable _iconTable8;

        [SerializeField]
        private GameObject _iconObjectSpecial14;
        [SerializeField]
        private Text _PeriodText14;
        [SerializeField]
        private LoginRewardIconTable _iconTable14;

        [SerializeField]
        private Button _rightTopClose;
        [SerializeField]
        private Button _centerBottomClose;

        public bool visible { set { this.gameObject.SetActive(value); } }

        private LoginBonusModel _model;
        public void SetModel(LoginBonusModel model) { _model = model; }


        private void OnClickClose()
        {
            visible = false;
            Destroy(this.gameObject);
        }

        protected override IEnumerator Initialize()
        {
            _rightTopClose.onClick.AddListener(OnClickClose);
            _centerBottomClose.onClick.AddListener(OnClickClose);

            yield return null;
        }
        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        /// <summary>
        /// View表示を更新する
        /// </summary>
        public void UpdateView(LoginBonusCampaignData campainData)
        {
            // Hiding first means a second call never leaves a panel from an earlier campaign type
            // visible.
            HideIconObjectPanel();

            foreach (LoginBonusData data in _model.loginBonus.Values)
            {
                // A campaign counts as looping only when is_loop is exactly 1; any other value
                // takes the dated branch.
                if(campainData.is_loop == 1)
                {
                    _iconObjectNomal.SetActive(true);
                    _iconTable.SetViewData(_model.loginNum, data.day, data);
                }
                else
                {
                    // The period is parsed and formatted again for every day entry, as the start
                    // and end year, month and day in Japanese date form.
                    var start = DateTime.Parse(campainData.start_at);
                    var end = DateTime.Parse(campainData.end_at);
                    string periodText = string.Format("{0}年{1}月{2}日～{3}年{4}月{5}日まで", start.Year, start.Month, start.Day, end.Year, end.Month, end.Day);

                    // Only totals of 8 and 14 have panels; any other total shows nothing, since
                    // every panel was hidden above.
                    switch (campainData.total_count)
                    {
                        case 8:
                            _iconObjectSpecial8.SetActive(true);
                            _PeriodText8.text = periodText;
                            _iconTable8.SetViewData(_model.loginNum, data.day, data);
                            break;
                        case 14:
                            _iconObjectSpecial14.SetActive(true);
                            _PeriodText14.text = periodText;
                            _iconTable14.SetViewData(_model.loginNum, data.day, data);
                            break;
                    }
                }
            }

            // The sound plays after all days are filled, even when no panel was shown.
            SoundConfigure.Play(SeId.ID_00008_SPAWN_SHOUKI);
        }

        /// <summary>
        /// 特定ボーナスはフラグで制御しているので、表示に応じてオブジェクトを非表示にする
        /// </summary>
        public void HideIconObjectPanel()
        {
            _iconObjectNomal.SetActive(false);
            _iconObjectSpecial8.SetActive(false);
            _iconObjectSpecial14.SetActive(false);
        }

        protected override void Release()
        {
            _model = null;
        }

    }

}
