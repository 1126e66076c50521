/*
 * Main list view that switches to the main story list. ShowView fills the story list with a
 * group's scenes, titles it with the group's area name and hides itself; ResetList switches back.
 */
namespace Brasatia.Album
{
    using Brasatia.Common.Master;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;

    public class MainMemoirListView : ListViewBase<MainMemoirListBox>
    {
        public MainStoryMemoirListController mainStoryMemoirListController;

        public void Initialize()
        {
            this.mainStoryMemoirListController.Initialize();
            // The story list starts hidden after its own Initialize.
            this.mainStoryMemoirListController.gameObject.SetActive(false);
        }

        public void Release()
        {
        }

        public void ShowView(List<Brasatia.Common.Master.SceneMaster> list, List<AlbumSceneData> albumList)
        {
            this.mainStoryMemoirListController.gameObject.SetActive(true);
            List<MemoirData> memoirList = new List<MemoirData>();
            list.ForEach(a => memoirList.Add(new MemoirData(null, a)));
            this.mainStoryMemoirListController.mainStoryMemoirListViewController.ClearList();
            this.mainStoryMemoirListController.mainStoryMemoirListViewController.SetList(memoirList, albumList);
            // The first scene's area_id names the area, so the group must be non-empty.
            string text = AlbumView.GetAreaName(list.First().area_id);
            this.mainStoryMemoirListController.mainStoryMemoirListViewController.SetTitle(text);
            // Adds a handler on every ShowView call that re-activates this list when the story
            // list returns.
            this.mainStoryMemoirListController.mainStoryMemoirListViewController.listView.ReturnAction += () => this.gameObject.SetActive(true);
            base.gameObject.SetActive(false);
        }

        public void ResetList()
        {
            this.mainStoryMemoirListController.gameObject.SetActive(false);
            base.gameObject.SetActive(true);
        }
    }
}
