/*
 * Shared controller for the still albums. UpdateList keeps a pool of AlbumStill icons in
 * listView.iconBuffer, one per StillMaster entry. An entry counts as unlocked when albumList has a
 * scene with the same scene_id. Unlocked icons get a click handler that calls SelectList, which
 * subclasses override to open their wide view. Initialize ties the optional emptyToggle to a
 * redraw of the last lists given to UpdateList. Close sends 0 through OnCloseList.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Brasatia.Common.Master;
using Brasatia.Album;
using CalbeTia;

namespace Brasatia.Album
{
    public abstract class AlbumStillListViewControllerBase<T> : MonoBehaviour where T : ListViewBase<AlbumStill>
    {
        /// <summary>
        /// 閉じる時に通知する
        /// </summary>
        public Subject<int> OnCloseList = new Subject<int>();

        /// <summary>
        /// 立ち絵一覧のリスト
        /// </summary>
        protected List<StillMaster> list;

        /// <summary>
        /// 自身の立ち絵一覧のリスト
        /// </summary>
        protected List<AlbumSceneData> albumList;

        /// <summary>
        /// 立ち絵一覧ビュー
        /// </summary>
        public T listView;

        /// <summary>
        /// 空表示オプション
        /// </summary>
        private bool emptyRemove;

        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void Initialize()
        {
            // When the toggle changes, the last stored lists are redrawn with the toggle's value
            // as emptyRemove. Until UpdateList has run once, both stored lists are null.
            if (this.listView.emptyToggle != null)
            {
                // 空表示以外を表示する
                this.listView.emptyToggle
                    .onValueChanged.AddListener((a) =>
                    UpdateList(this.list, this.albumList, a));
            }
        }

        public virtual void UpdateList(List<StillMaster> list, List<AlbumSceneData> albumList, bool emptyRemove)
        {
            // Each check is a linear Find over albumList. Example: list[i].scene_id 12 is unlocked
            // if any entry has scene.scene_id 12. It reads the list parameter, which is the same
            // object as sortList.
            bool hit(int i, List<AlbumSceneData> a) => a.Find((each) => each.scene.scene_id == list[i].scene_id) != null;
            StillMaster getData(int i) => list[i];
            List<StillMaster> sortList = list;
            this.list = list;
            this.albumList = albumList;
            this.emptyRemove = emptyRemove;
            // Both branches keep sortList as the same list. As a result, emptyRemove neither
            // filters nor reorders entries here; it is only stored.
            if (emptyRemove)
            {
                sortList = list;
            }
            else
            {
                sortList = list;
            }

            int count = sortList.Count;
            // Counts the unlocked entries for the counter text.
            int showNum = 0;
            for (int i = 0; i < count; i++)
            {
                if (hit(i, albumList)) ++showNum;
                StillMaster data = getData(i);
                // A pool slot is missing for index i, so one icon is added. The pool grows one
                // slot per iteration, which keeps indices and icons aligned.
                if (i + 1 > listView.iconBuffer.Count)
                {
                    listView.iconBuffer.Add(Instantiate(listView.iconPref, listView.iconHolder.transform));

                    AlbumStill icon = listView.iconBuffer[i];
                    if (hit(i, albumList))
                    {
                        // data and sortList are captured for this entry. Locked entries get no
                        // listener. The confirm sound is set only when an icon is first created.
                        listView.iconBuffer[i].GetComponent<Button>().onClick.AddListener(() => SelectList(data, sortList));
                        listView.iconBuffer[i].GetComponent<Button>().SetPlaySE(SeId.ID_00001_CONFIRM);

                    }
                }
                else
                {
                    var button = listView.iconBuffer[i].GetComponent<Button>();
                    // A reused icon loses every earlier listener, so clicks cannot open an entry
                    // from a previous list.
                    if (button != null) button.GetComponent<Button>().onClick.RemoveAllListeners();
                    if (hit(i, albumList))
                    {
                        listView.iconBuffer[i].GetComponent<Button>().onClick.AddListener(() => SelectList(data, sortList));
                    }
                }
                // Pooled icons are reactivated on every pass, then loaded with their entry and
                // unlocked flag.
                listView.iconBuffer[i].gameObject.SetActive(true);
                listView.iconBuffer[i].Load(sortList[i], hit(i, albumList));
            }

            if (listView.numText)
            {
                // Shows unlocked over total, for example "3/10" when 3 of 10 stills are unlocked.
                listView.numText.text = showNum.ToString() + '/' + list.Count.ToString();
            }

            // Surplus icons are cleared but kept in the pool. Example: with a pool of 12 and a new
            // list of 8, icons 8 to 11 are cleared.
            if (listView.iconBuffer.Count > sortList.Count)
            {
                for (var i = sortList.Count; i < listView.iconBuffer.Count; i++)
                {
                    listView.iconBuffer[i].Clear();
                }
            }
        }

        /// <summary>
        /// By default a selection does nothing; derived controllers override this to open their
        /// view.
        /// </summary>
        protected virtual void SelectList(StillMaster data, List<StillMaster> stillMasterList)
        {
        }

        protected void Close()
        {
            OnCloseList.OnNext(0);
        }
    }
}
