/*
 * Builds and rebuilds the enemy album grid from a master list and the player's album entries. The
 * last list, entries and emptyRemove flag are stored, so the sort button, the empty toggle and
 * UpdateList can redraw with the same data. A rebuild uses either every master row or only the
 * owned ones, sorts them if there is a sort button, and then reuses or creates icons in
 * iconBuffer. Subclasses supply SelectIcon, and Close publishes on OnCloseList.
 */
using CalbeTia;
using Brasatia.Common;
using Brasatia.Common.Master;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public abstract class EnemyListViewControllerBase<T> : MonoBehaviour where T : ListViewBase<EnemyAlbumIcon>
    {
        protected List<EnemyAlbumMaster> enemyList;

        protected List<AlbumEnemyData> enemyAlbumList;

        public T enemyListView;

        private bool emptyRemove;

        public Subject<int> OnCloseList = new Subject<int>();

        /// <summary>
        /// Both hooks are optional and are wired only if the view has them. Initialize should run
        /// once, because every call adds another listener.
        /// </summary>
        public virtual void Initialize()
        {
            if (enemyListView.sortButton != null)
            {
                enemyListView.sortButton.Initialize();
                enemyListView.sortButton.onSortHotokeList.Subscribe(delegate
                {
                    // Before the first UpdateEnemyIcon, enemyList is null and this rebuild returns
                    // at once.
                    UpdateEnemyIcon(enemyList, enemyAlbumList, emptyRemove);
                })
                    .AddTo(this);
                enemyListView.sortButton.changeOrderByBtn.SetPlaySE(SeId.ID_00003_SELECT);
                enemyListView.sortButton.sortBtn.SetPlaySE(SeId.ID_00001_CONFIRM);
            }
            if (enemyListView.emptyToggle != null)
            {
                enemyListView.emptyToggle.onValueChanged.AddListener(delegate(bool a)
                {
                    UpdateEnemyIcon(enemyList, enemyAlbumList, a);
                });
                enemyListView.emptyToggle.SetPlaySE(SeId.ID_00003_SELECT);
            }
        }

        public virtual void UpdateEnemyIcon(List<EnemyAlbumMaster> enemyList, List<AlbumEnemyData> enemyAlbumList, bool emptyRemove)
        {
            // A null master list leaves the stored state and the icons untouched.
            if (enemyList == null)
            {
                return;
            }
            this.enemyList = enemyList;
            this.enemyAlbumList = enemyAlbumList;
            this.emptyRemove = emptyRemove;
            List<EnemyAlbumMaster> array;
            if (emptyRemove)
            {
                // Only owned entries are kept. Every pooled icon is hidden first, and the loop
                // below re-shows only those in the result.
                array = enemyAlbumList.Select((AlbumEnemyData each) => each.master).ToList();
                foreach (EnemyAlbumIcon icon in enemyListView.iconBuffer)
                {
                    icon.gameObject.SetActive(false);
                }
            }
            else
            {
                array = enemyList;
            }
            if (enemyListView.sortButton != null)
            {
                array = SortButtonGroup.Sort(array, enemyListView.sortButton.currentSortProperty, enemyListView.sortButton.orderBy, "order_num", enemyListView.sortButton.currentSortProperty.filter);
            }
            int num = array.Count;
            for (int i = 0; i < num; i++)
            {
                // An entry is owned when an album entry shares its image_id. flag records that.
                AlbumEnemyData enemyAlbumData = enemyAlbumList.Find((AlbumEnemyData a) => a.enemy.image_id == array[i].image_id);
                bool flag = enemyAlbumData != null;
                // Icons are created only when the buffer is too short. Their click listener and
                // Load are set once, using ownership at that moment. Later rebuilds find an
                // existing icon by image_id, show it, and move it to position i. For example, a
                // first call with 50 rows creates 50 icons. A later call with emptyRemove set and
                // 10 owned entries hides all 50, then re-shows those 10 at sibling indices 0 to 9.
                if (i + 1 > enemyListView.iconBuffer.Count)
                {
                    enemyListView.iconBuffer.Add(Object.Instantiate(enemyListView.iconPref, enemyListView.iconHolder.transform));
                    if (flag)
                    {
                        enemyListView.iconBuffer[i].GetComponent<Button>().onClick.AddListener(delegate
                        {
                            SelectIcon(enemyAlbumData);
                        });
                        enemyListView.iconBuffer[i].GetComponent<Button>().SetPlaySE(SeId.ID_00001_CONFIRM);
                    }
                    enemyListView.iconBuffer[i].Load(array[i], flag);
                }
                else
                {
                    EnemyAlbumIcon icon = enemyListView.iconBuffer.Find((EnemyAlbumIcon each) => each.enemyData.image_id == array[i].image_id);
                    icon.gameObject.SetActive(value: true);
                    icon.transform.SetSiblingIndex(i);
                }
            }
            if ((bool)enemyListView.numText)
            {
                // Shows owned over total, such as "10/50", whatever emptyRemove is set to.
                enemyListView.numText.text = (enemyAlbumList.Count).ToString() + "/" + (enemyList.Count).ToString();
            }
        }

        /// <summary>
        /// Redraws using whatever the last UpdateEnemyIcon stored.
        /// </summary>
        public virtual void UpdateList()
        {
            UpdateEnemyIcon(enemyList, enemyAlbumList, emptyRemove);
        }

        /// <summary>
        /// Does nothing here. EnemyListViewController overrides it to open the detail view.
        /// </summary>
        protected virtual void SelectIcon(AlbumEnemyData data)
        {
        }

        protected void Close()
        {
            OnCloseList.OnNext(0);
        }
    }
}
