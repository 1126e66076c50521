/*
 * Base for a list of scene groups with one pooled box per group in listView.iconBuffer. UpdateList
 * stores the groups and album entries and creates boxes only past the end of the pool. It then
 * loads each non-empty group with an unlocked flag, writes the group count and clears surplus
 * boxes. A click reads the group at the box's index from the stored list and calls the overridable
 * SelectList, and Close emits 0 on OnCloseList.
 */
namespace Brasatia.Album
{
    using CalbeTia;
    using Brasatia.Common.Master;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using UniRx;
    using UnityEngine;
    using UnityEngine.UI;

    public class EventMemoirListViewControllerBase<T> : MonoBehaviour where T: ListViewBase<EventMemoirListBox>
    {
        /// <summary>
        /// Groups and album entries from the last UpdateList; click handlers read these fields, so
        /// a later UpdateList changes what an existing box opens.
        /// </summary>
        protected List<List<SceneMaster>> list;
        protected List<AlbumSceneData> albumList;
        public Subject<int> OnCloseList = new Subject<int>();
        public T listView;

        public EventMemoirListViewControllerBase()
        {
        }

        public virtual void Initialize()
        {
        }

        public virtual void UpdateList(List<List<Brasatia.Common.Master.SceneMaster>> list, List<AlbumSceneData> albumList)
        {
            this.list = list;
            this.albumList = albumList;
            int count = list.Count;
            for (int i = 0; i < count; i++)
            {
                List<SceneMaster> dataList = list[i];
                // An empty group is skipped without loading its box, so a pooled box at that index
                // keeps its earlier content.
                if (dataList.Count != 0)
                {
                    // Listeners are added only when a box is created; they read the current
                    // group and albumList by index when clicked.
                    if ((i + 1) > this.listView.iconBuffer.Count)
                    {
                        this.listView.iconBuffer.Add(UnityEngine.Object.Instantiate<EventMemoirListBox>(this.listView.iconPref, this.listView.iconHolder.transform));
                        EventMemoirListBox listBox = this.listView.iconBuffer[i];
                        listBox.gameObject.transform.localPosition = Vector3.zero;
                        // The loop variable is copied so that each handler keeps its own index.
                        int boxIndex = i;
                        this.listView.iconBuffer[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
                            this.SelectList(this.list[boxIndex], this.albumList);
                        });
                        this.listView.iconBuffer[i].GetComponent<UnityEngine.UI.Button>().SetPlaySE(SeId.ID_00001_CONFIRM);
                    }
                    // Counts album entries whose scene_id matches any scene of the group; one
                    // match is enough to make the box clickable.
                    int sceneCount = 0;
                    if (albumList.Count != 0)
                    {
                        foreach (SceneMaster master in dataList)
                        {
                            SceneMaster listData = master;
                            List<SceneMaster> matchingScenes = Enumerable.ToList<SceneMaster>(Enumerable.Where<SceneMaster>(Enumerable.Select<AlbumSceneData, SceneMaster>(albumList, each => each.master), a => a.scene_id == listData.scene_id));
                            sceneCount += matchingScenes.Count<SceneMaster>();
                        }
                    }
                    bool status = sceneCount != 0;
                    this.listView.iconBuffer[i].Load(dataList, status);
                }
            }
            if (this.listView.numText)
            {
                // Shows the number of groups, not the number of unlocked scenes.
                this.listView.numText.text = list.Count.ToString();
            }
            // Boxes past the group count are cleared, e.g. a pool of 5 with 3 groups clears boxes
            // 3 and 4.
            if (this.listView.iconBuffer.Count > list.Count)
            {
                int iconCount = this.listView.iconBuffer.Count;
                int index = list.Count;
                while (index < iconCount)
                {
                    this.listView.iconBuffer[index].Clear();
                    index++;
                }
            }
        }

        protected virtual void SelectList(List<SceneMaster> list, List<AlbumSceneData> data)
        {
        }

        protected void Close()
        {
            this.OnCloseList.OnNext(0);
        }
    }
}
