/*
 * Seat icon for the album grid. Load overrides the base loader without calling it. It stores the
 * master record, hides the marks and status text, and shows either the status or the empty object.
 * It sets the seat sprite by id only when statusView is true. The Is methods toggle single marks
 * afterwards.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using Brasatia.Common.Master;

namespace Brasatia.Album
{
    public class AlbumSeatIcon : AlbumSeatImage
    {
        public GameObject selectedFrame;
        public GameObject protectedMark;
        public GameObject equippedMark;

        public GameObject grayOut;

        public Image seatImage;

        public GameObject statusText;

        public GameObject statusObj;

        public GameObject emptyObj;

        /// <summary>
        /// Distinct from AlbumSeatImage's private field; only this one is set by this Load.
        /// </summary>
        private SeatMaster seatData;

        public SeatMaster SeatData
        {
            get { return seatData; }
        }


        public override void Load(SeatMaster seatData, bool statusView = true)
        {
            this.seatData = seatData;
            gameObject.SetActive(true);
            protectedMark.SetActive(false);
            selectedFrame.SetActive(false);
            protectedMark.SetActive(false);
            equippedMark.SetActive(false);
            grayOut.SetActive(false);
            statusText.SetActive(false);
            statusObj.SetActive(statusView);
            emptyObj.SetActive(!statusView);
            if (statusView)
                seatImage.SetSpriteByAsset(AssetbundleID.SEATICON, seatData.seat_id.ToString());
        }

        public void IsEquipped(bool value)
        {
            equippedMark.SetActive(value);
        }

        public void IsProtected(bool value)
        {
            protectedMark.SetActive(value);
        }

        public void IsSelected(bool value)
        {
            selectedFrame.SetActive(value);
        }

        /// <summary>
        /// Text is written only when both the exchange point and the price are zero, as "売却不可" (not
        /// sellable); other seats keep whatever text it had.
        /// </summary>
        public void SetStatus(bool val)
        {
            statusText.gameObject.SetActive(val);
            if (!val) return;
            if (seatData.selling_exchange_point == 0 && seatData.selling_price == 0)
            {
                statusText.GetComponent<Text>().text = "売却不可";
            }
        }
    }
}
