/*
 * Shared base for a scene list whose boxes are pooled in listView.iconBuffer and reused across
 * refreshes. Initialize wires the view's empty toggle so that flipping it re-runs UpdateList with
 * the last stored lists and the new toggle value. UpdateList picks the scenes to show and creates
 * boxes only when the pool is short. It re-binds click handlers on reused boxes, loads each box,
 * writes an unlocked/total counter and clears surplus boxes. Clicking an unlocked box calls the
 * overridable SelectList, and Close emits 0 on OnCloseList.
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

    public abstract class CombinationMemoirListViewControllerBase<T> : MonoBehaviour where T: ListViewBase<CombinationMemoirListBox>
    {
        /// <summary>
        /// Full scene list and unlocked album entries from the last UpdateList, kept so the toggle
        /// can rebuild the list without the caller.
        /// </summary>
        protected List<SceneMaster> list;
        protected List<AlbumSceneData> albumList;
        public Subject<int> OnCloseList = new Subject<int>();
        public T listView;
        private bool emptyRemove;

        protected CombinationMemoirListViewControllerBase()
        {
        }

        public virtual void Initialize()
        {
            if (this.listView.emptyToggle != null)
            {
                this.listView.emptyToggle.onValueChanged.AddListener(delegate (bool a) {
                    this.UpdateList(this.list, this.albumList, a);
                });
                this.listView.emptyToggle.SetPlaySE(SeId.ID_00002_CANCEL);
            }
        }

        public virtual void UpdateList(List<SceneMaster> list, List<AlbumSceneData> albumList, bool emptyRemove)
        {
            List<SceneMaster> master;
            this.list = list;
            this.albumList = albumList;
            this.emptyRemove = emptyRemove;
            // With the toggle on, only unlocked scenes are shown, in albumList order; otherwise
            // every scene in list is shown.
            if (emptyRemove)
            {
                master = Enumerable.ToList<SceneMaster>(Enumerable.Select<AlbumSceneData, SceneMaster>(albumList, each => each.master));
            }
            else
            {
                master = list;
            }
            int count = master.Count;
            for (int i = 0; i < count; i++)
            {
                // A scene counts as unlocked when albumList holds an entry with the same scene_id;
                // otherwise albumData stays null and the box gets no click handler.
                AlbumSceneData albumData = albumList.Find(a => (a.master.scene_id == master[i].scene_id));
                bool status = albumData != null;
                // A box is created only when index i is past the pool, e.g. a pool of 4 and 6
                // scenes creates boxes for i = 4 and 5.
                if ((i + 1) > this.listView.iconBuffer.Count)
                {
                    this.listView.iconBuffer.Add(UnityEngine.Object.Instantiate<CombinationMemoirListBox>(this.listView.iconPref, this.listView.iconHolder.transform));
                    if (status)
                    {
                        this.listView.iconBuffer[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
                            this.SelectList(albumData);
                        });
                        this.listView.iconBuffer[i].GetComponent<UnityEngine.UI.Button>().SetPlaySE(SeId.ID_00001_CONFIRM);
                    }
                }
                else
                {
                    UnityEngine.UI.Button button = this.listView.iconBuffer[i].GetComponent<UnityEngine.UI.Button>();
                    if (button != null)
                    {
                        // Reused boxes drop handlers bound to an earlier scene before the current
                        // one is attached.
                        button.GetComponent<UnityEngine.UI.Button>().onClick.RemoveAllListeners();
                    }
                    if (status)
                    {
                        this.listView.iconBuffer[i].GetComponent<UnityEngine.UI.Button>().onClick.AddListener(delegate {
                            this.SelectList(albumData);
                        });
                    }
                }
                this.listView.iconBuffer[i].Load(master[i], status);
            }
            if (this.listView.numText)
            {
                // Counts unlocked entries over all scenes whatever the toggle says, e.g. 3
                // unlocked of 10 gives "3/10".
                this.listView.numText.text = albumList.Count.ToString() + "/" + list.Count.ToString();
            }
            // Boxes past the shown count are cleared, e.g. a pool of 12 with 10 scenes clears
            // boxes 10 and 11.
            if (this.listView.iconBuffer.Count > master.Count)
            {
                int iconCount = this.listView.iconBuffer.Count;
                int index = master.Count;
                while (index < iconCount)
                {
                    this.listView.iconBuffer[index].Clear();
                    index++;
                }
            }
        }

        protected virtual void SelectList(AlbumSceneData data)
        {
        }

        protected void Close()
        {
            this.OnCloseList.OnNext(0);
        }
    }
}
