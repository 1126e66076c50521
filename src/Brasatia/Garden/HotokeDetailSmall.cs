/*
 * Small panel that shows one hotoke's icon, name, level, purity and the time left until it is
 * fully purified. Initialze stores the view data, creates the icon once and reuses it afterwards,
 * resets its RectTransform and loads it. UpdateView then fills the texts and gauge from the user
 * data.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Common.Master;
using Brasatia.Common;
using static Brasatia.Garden.GardenModel;

namespace Brasatia.Garden
{
    public class HotokeDetailSmall : MonoBehaviour
    {
        [SerializeField] public Transform hotokeIconHolder;
        [SerializeField] public HotokeIcon hotokeIconOriginal;
        private HotokeIcon hotokeIcon;
        public Text nameText; 
        public Text levelText; 
        public Text purityText;
        public Image purityGaugeImage;
        public Text recoverTimeText;
        private ReactiveProperty<int> remainedSeconds;
        private HotokeViewData hotokeViewData;

        public void Initialze(HotokeViewData viewData)
        {
            this.hotokeViewData = viewData;
            if (hotokeIcon == null)
            {
                this.hotokeIcon = Instantiate(hotokeIconOriginal, hotokeIconHolder);
            }
            // Applied on every call, so a new icon and a reused one end up with the same offsets,
            // scale and position in the holder.
            InitRectTransform(hotokeIcon.GetComponent<RectTransform>());

            hotokeIcon.Load(hotokeViewData.userHotoke, true, false);
            this.nameText.text = hotokeViewData.master.name;
            this.levelText.text = hotokeViewData.userHotoke.level.ToString();
            this.remainedSeconds = new ReactiveProperty<int>(hotokeViewData.userHotoke.CalcRemainedSecondsToPurify());
            UpdateView();
        }

        void UpdateView()
        {
            // For example, 7384 seconds gives 123 minutes, which becomes 2 hours and 3 minutes,
            // shown as "02:03". Leftover seconds are dropped.
            var remaindMinutes = this.remainedSeconds.Value / 60;
            var remaindHours = remaindMinutes / 60;
            remaindMinutes -= (remaindHours * 60);
            this.recoverTimeText.text = string.Format("{0:00}:{1:00}", remaindHours, remaindMinutes);

            var currentPurity = hotokeViewData.userHotoke.CalcCurrentPurity();
            this.purityText.text = string.Format("{0}/{1}", 
                currentPurity,
                hotokeViewData.userHotoke.pollution_max);
            // Shows the fraction of the maximum; 35 of 50 fills the gauge to 0.7.
            this.purityGaugeImage.fillAmount = currentPurity / (float)hotokeViewData.userHotoke.pollution_max;
        }

        private void InitRectTransform(RectTransform rectTransform)
        {
            rectTransform.offsetMax = Vector2.one;
            rectTransform.offsetMin = Vector2.zero;
            rectTransform.localScale = Vector3.one;
            rectTransform.localPosition = Vector3.zero;
        }
    }
}
