/*
 * Slot that either shows a seat or stands empty. Load turns the contents on and loads the seat
 * picture into the child SeatIconImage by seat_id. It then resets the protected mark, remove
 * button and selection, builds a hidden limited effect, and lets SeatImage load the sprite on this
 * object's own Image. Clear does the reverse, falling back to emptySprite on the child image and
 * hiding the effect.
 */
using Arbor;
using Brasatia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    public class SeatIconSlot : SeatImage
    {

        public GameObject contens;
        public SeatIconImage seatImage;
        public GameObject equipped;
        public Image protectedMark;
        public GameObject select;
        public Button removeButton;
        public Sprite emptySprite;
        public Transform effectHolder;

        public SeatIconSlot()
        {
        }

        public override void Load(SeatData seatData)
        {
            this.contens.SetActive(true);

            // The child image needs its Id set before its own Load, which reads Id for the file
            // name.
            this.seatImage.Id = seatData.data.seat_id;
            this.seatImage.Load();

            this.protectedMark.gameObject.SetActive(false);
            this.SetRemoveButton(false);

            this.Select(false);

            // The effect is created hidden; ShowLimitedEffect(true) reveals it.
            this.SetLimitedEffect();

            base.Load(seatData);
        }

        public void SetRemoveButton(bool value)
        {
            this.removeButton.gameObject.SetActive(value);
        }

        public override void Clear()
        {
            this.SeatData = null;

            this.contens.SetActive(false);
            this.SetRemoveButton(false);

            this.Select(false);

            base.Clear();
            // This checks the child SeatIconImage, not this object's Image that base.Clear just
            // emptied. Only a child with no sprite gets emptySprite, so a loaded picture is kept.
            if (this.seatImage.sprite == null)
            {
                this.seatImage.sprite = this.emptySprite;
            }

            this.ShowLimitedEffect(false);
        }

        public void SetEqupped(bool value)
        {
            this.equipped.gameObject.SetActive(value);
            // An equipped slot disables its own Button so it can't be clicked until
            // SetEqupped(false) is called.
            this.GetComponent<Button>().enabled = !value;
        }

        public void Select(bool value)
        {
            this.select.SetActive(value);
        }
        /// <summary>
        /// シートのアイコン名を取得します※
        /// </summary>
        private string getIconAssetName(UserSeat seat, Partner.SIZE size, bool isBlank)
        {
            string assetName = "rare{0}_{1}_{2}";
            if (isBlank == false)
            {
                assetName = "rare{0}_{1}";
            }

            SeatMaster seatMaster = MasterDataManager.Data.Seat.First((a) => a.seat_id == seat.seat_id);
            if (seatMaster.rarity >= 5)
            {
                assetName = "rare{0}_{1}";
            }


            string rarity = seatMaster.rarity.ToString();
            string sizes = size.ToString();
            string blank = isBlank ? "blank" : string.Empty;

            return string.Format(assetName, rarity, sizes, blank);

        }

        private string getFrameAssetName(UserSeat seat, Partner.SIZE size)
        {
            string assetName = "jintsu_rare{0}_frame_{1}";

            SeatMaster seatMaster = MasterDataManager.Data.Seat.First((a) => a.seat_id == seat.seat_id);
            var rarity = seatMaster.rarity;
            return string.Format(assetName, rarity, size.ToString());
        }

        private void SetLimitedEffect()
        {
            var effect = EventLimitedEffect.GetSpecialEffect(this.effectHolder);
            var effectSize = effect.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta;
            // The effect's first child is sized to 30 by 30, as in SeatIcon.
            effectSize.x = 30;
            effectSize.y = 30;
            effect.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = effectSize;

            effect.SetActive(false);
        }

        public void ShowLimitedEffect(bool isShow)
        {
            if (this.effectHolder.childCount > 0)
            {
                var effectObject = this.effectHolder.GetChild(0).gameObject;
                effectObject.SetActive(isShow);
                // Speed 0 freezes the animation while the effect is hidden.
                effectObject.GetComponent<Animator>().speed = isShow ? 1 : 0;
            }
        }
    }
}
