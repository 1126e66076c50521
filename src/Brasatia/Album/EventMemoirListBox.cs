/*
 * One box of the event list, showing the image, name and period of the event shared by a group of
 * scenes.
 */
namespace Brasatia.Album
{
    using CalbeTia;
    using Brasatia.Common.Master;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using UnityEngine;
    using UnityEngine.U2D;
    using UnityEngine.UI;

    public class EventMemoirListBox : MonoBehaviour
    {
        [SerializeField]
        private Text TitleText;
        [SerializeField]
        private Text EventPeriodText;
        [SerializeField]
        private Image EventImage;
        public List<SceneMaster> dataList;

        /// <summary>
        /// dataList must be non-empty: the first scene's area_id is used as the event id, so an
        /// empty list throws, and an id absent from the event master leaves master null.
        /// </summary>
        public void Load(List<SceneMaster> dataList, bool statusView = true)
        {
            this.dataList = dataList;
            int eventId = dataList.First().area_id;
            EventMaster master = MasterDataManager.Data.Event.Find(a => a.event_id == eventId);
            SpriteAtlas atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.ALBUM, "Album");
            EventImage.sprite = atlas.GetSprite(string.Format("eventstory_img_{0}", eventId));
            this.TitleText.text = master.name;
            DateTime dateTime = DateTime.Parse(master.start_at);
            DateTime parseTime = DateTime.Parse(master.end_at);
            // Dates are written as year, 年, two-digit month, 月, two-digit day, 日, and start and
            // end are joined with ～.
            string startDateText = (((dateTime.Year.ToString() + "年" + string.Format("{0:D2}", dateTime.Month) + "月") + string.Format("{0:D2}", dateTime.Day) + "日"));
            string endDateText = ((((parseTime.Year.ToString() + "年" + string.Format("{0:D2}", parseTime.Month) + "月") + string.Format("{0:D2}", parseTime.Day) + "日")));
            this.EventPeriodText.text = startDateText + "～" + endDateText;
            // With statusView false the box stays visible but cannot be clicked.
            base.GetComponent<UnityEngine.UI.Button>().interactable = statusView;
        }

        public void Clear()
        {
            // Hides the box and drops its scene group; the GameObject stays in the pool.
            this.dataList = null;
            base.gameObject.SetActive(false);
        }
    }
}
