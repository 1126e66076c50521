/*
 * Event list view that switches to the event story list. ShowView fills the story list with a
 * group's scenes, titles it from the group's event and hides itself; ResetList switches back.
 */
namespace Brasatia.Album
{
    using Brasatia.Common.Master;
    using System.Collections.Generic;
    using System.Linq;

    public class EventMemoirView : ListViewBase<EventMemoirListBox>
    {
        public EventStoryMemoirController eventStoryMemoirController;

        public void Initialize()
        {
            this.eventStoryMemoirController.Initialize();
            this.eventStoryMemoirController.gameObject.SetActive(false);
        }

        public void Release()
        {
        }

        public void ShowView(List<Brasatia.Common.Master.SceneMaster> list, List<AlbumSceneData> albumList)
        {
            this.eventStoryMemoirController.gameObject.SetActive(true);
            List<MemoirData> memoirList = new List<MemoirData>();
            // Wraps each scene in a MemoirData, passing null as its first argument.
            list.ForEach(a => memoirList.Add(new MemoirData(null, a)));
            // Old story boxes are removed before the new group is set.
            this.eventStoryMemoirController.eventStoryMemoirViewController.ClearList();
            this.eventStoryMemoirController.eventStoryMemoirViewController.SetList(memoirList, albumList);
            // The group must be non-empty, because its first scene's area_id names the event.
            Brasatia.Common.Master.SceneMaster master = list.First();
            int event_id = master.area_id;
            Brasatia.Common.Master.EventMaster eventMaster = MasterDataManager.Data.Event.Find(a => a.event_id == event_id);
            this.eventStoryMemoirController.eventStoryMemoirViewController.SetTitle(eventMaster);
            // Adds a handler on every ShowView call that re-activates this list when the story
            // list returns.
            this.eventStoryMemoirController.eventStoryMemoirViewController.listView.ReturnAction += () => this.gameObject.SetActive(true);
            base.gameObject.SetActive(false);
        }

        public void ResetList()
        {
            this.eventStoryMemoirController.gameObject.SetActive(false);
            base.gameObject.SetActive(true);
        }
    }
}
