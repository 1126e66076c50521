/*
 * The concrete controller for EnemyListView. Initialize runs the base wiring for the sort button
 * and empty toggle, then the view's own Initialize. SetIcon fills the grid from the full enemy
 * album master table with empty entries kept.
 */
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using System.Collections.Generic;
using UniRx;

namespace Brasatia.Album
{
    public class EnemyListViewController : EnemyListViewControllerBase<EnemyListView>
    {
        public override void Initialize()
        {
            base.Initialize();
            enemyListView.Initialize();
        }

        protected override void SelectIcon(AlbumEnemyData data)
        {
            // Fades the scene out over 0.1 seconds and opens the detail view only after the fade
            // completes.
            Observable.FromCoroutine(() => SceneSystemManager.TransitionSceneFadeOut(0.1f)).Subscribe(delegate
            {
                enemyListView.ShowDetailView(data);
            });
        }

        public override void UpdateEnemyIcon(List<EnemyAlbumMaster> list, List<AlbumEnemyData> enemyAlbumList, bool emptyRemove)
        {
            base.UpdateEnemyIcon(list, enemyAlbumList, emptyRemove);
        }

        public void SetIcon(List<AlbumEnemyData> enemyAlbumList)
        {
            // Passing false shows every master row, with unowned ones as empty cells.
            UpdateEnemyIcon(MasterDataManager.Data.EnemyAlbum, enemyAlbumList, false);
        }

        public override void UpdateList()
        {
            base.UpdateList();
        }
    }
}
