/*
 * Builds the event list. SetList groups the event scenes in master data by event and passes the
 * groups to the base UpdateList, and a clicked group opens the view's story list.
 */
namespace Brasatia.Album
{
    using Brasatia.Common.Master;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class EventMemoirListViewController : EventMemoirListViewControllerBase<EventMemoirView>
    {
        private const int EVENT_SCENE = 1;

        public override void Initialize()
        {
            base.Initialize();
            this.listView.Initialize();
        }

        protected override void SelectList(List<SceneMaster> list, List<AlbumSceneData> dataList)
        {
            // Hands the clicked group and the album entries to the view, which switches to the
            // story list.
            this.listView.ShowView(list, dataList);
        }

        public override void UpdateList(List<List<Brasatia.Common.Master.SceneMaster>> list, List<AlbumSceneData> albumList)
        {
            base.UpdateList(list, albumList);
        }

        public void SetList(List<AlbumSceneData> albumList)
        {
            List<List<Brasatia.Common.Master.SceneMaster>> sceneGroups = new List<List<Brasatia.Common.Master.SceneMaster>>();
            // Scenes with quest_category 1 are grouped by matching their area_id against each
            // event_id.
            List<Brasatia.Common.Master.SceneMaster> scene = MasterDataManager.Data.Scene.FindAll(a => a.quest_category == 1);
            List<Brasatia.Common.Master.EventMaster> Event = MasterDataManager.Data.Event;
            foreach (Brasatia.Common.Master.EventMaster eventMaster in Event)
            {
                List<Brasatia.Common.Master.SceneMaster> source = Enumerable.ToList<Brasatia.Common.Master.SceneMaster>(Enumerable.Where<Brasatia.Common.Master.SceneMaster>(MasterDataManager.Data.Scene, each => (each.quest_category == 1) && (each.area_id == eventMaster.event_id)));
                // Events with no such scene get no group, so every group is non-empty; e.g. events
                // with 3, 0 and 2 scenes give two groups of 3 and 2, in event master order.
                if (source.Count != 0)
                {
                    List<Brasatia.Common.Master.SceneMaster> item = Enumerable.ToList<Brasatia.Common.Master.SceneMaster>(Enumerable.Where<Brasatia.Common.Master.SceneMaster>(scene, each => each.area_id == eventMaster.event_id));
                    sceneGroups.Add(item);
                }
            }
            this.UpdateList(sceneGroups, albumList);
        }
    }
}
