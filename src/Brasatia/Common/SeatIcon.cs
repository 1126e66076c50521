/*
 * Seat icon with overlay objects for selected, protected, equipped, grayed-out and status states,
 * plus an optional animated special effect. Load hides every overlay, shows the protected mark
 * from the seat's data and then lets SeatImage start the sprite load. Callers switch overlays
 * afterwards through the setters.
 */
using System;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brasatia.Common
{
    public class SeatIcon : SeatImage
    {
        public GameObject selectedFrame;
        public GameObject protectedMark;
        public GameObject equippedMark;
        public GameObject grayOut;

        public GameObject statusText;
        public Transform effectHolder;

        public SeatIcon()
        {
        }

        public override void Load(SeatData seatData)
        {
            this.selectedFrame.SetActive(false);
            this.protectedMark.SetActive(false);
            this.equippedMark.SetActive(false);
            this.grayOut.SetActive(false);
            this.statusText.SetActive(false);

            // is_protected is an int; any nonzero value shows the mark.
            this.protectedMark.SetActive(Convert.ToBoolean(seatData.data.is_protected));
            base.Load(seatData);
        }

        public void IsEquipped(bool value)
        {
            this.equippedMark.SetActive(value);
        }

        public void IsProtected(bool value)
        {
            this.protectedMark.SetActive(value);
        }

        public void IsSelected(bool value)
        {
            this.selectedFrame.SetActive(value);
        }

        public void SetStatus(bool val)
        {
            this.statusText.gameObject.SetActive(val);

            if (!val)
            {
                return;
            }  
            // Only a seat whose master has both sale values at zero gets the unsellable text;
            // otherwise the text object is shown with whatever text it already holds.
            SeatMaster data = MasterDataManager.Data.Seat.First((a) => a.seat_id == this.SeatData.SeatID);
            if (data.selling_exchange_point == 0 && data.selling_price == 0)
            {
                this.statusText.GetComponent<Text>().text = "売却不可";
            }
        }

        public void SetSpecialEffect()
        {
            // Creates the effect once; later calls return while the holder has a child.
            if (this.effectHolder.childCount > 0)
            {
                return;
            }

            var effect = EventLimitedEffect.GetSpecialEffect(this.effectHolder);
            var effectSize = effect.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta;
            // Shrinks the effect's first child to 30 by 30.
            effectSize.x = 30;
            effectSize.y = 30;
            effect.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = effectSize;
        }

        public void ShowSpecialEffect(bool isShow)
        {
            if (this.effectHolder.transform.childCount > 0)
            {
                var effectObject = this.effectHolder.transform.GetChild(0).gameObject;
                effectObject.SetActive(isShow);
                // Speed 0 pauses the animation while hidden, and 1 resumes it.
                effectObject.GetComponent<Animator>().speed = isShow ? 1 : 0;
            }
        }
    }
}
