/*
 * A list view of enemy icons that opens the detail screen for a chosen enemy. ShowDetailView hides
 * the header, puts a new detail view in front and runs its SetView, then fades the scene in once
 * loading finishes.
 */
using CalbeTia.Manager;
using UniRx;
using UnityEngine;

namespace Brasatia.Album
{
    public class EnemyListView : ListViewBase<EnemyAlbumIcon>
    {
        [SerializeField]
        private EnemyAlbumView EnemyAlbumView;

        public void Initialize()
        {
        }

        public void Release()
        {
        }

        public void ShowDetailView(AlbumEnemyData data)
        {
            EnemyAlbumView enemyAlbumView = Object.Instantiate(EnemyAlbumView);
            enemyAlbumView.transform.localPosition = Vector3.zero;
            enemyAlbumView.transform.localScale = Vector3.one;
            // Restores the header and fades in again when the detail view ends.
            enemyAlbumView.EndAction += delegate
            {
                HeaderManager.controller.headerVisible = true;
                StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
            };
            HeaderManager.controller.headerVisible = false;
            HeaderManager.SetFrontUI(enemyAlbumView.gameObject);
            // The fade-in waits until SetView completes, so the screen reveals the detail view
            // only after it has loaded. The matching fade-out is started by
            // EnemyListViewController.SelectIcon.
            Observable.FromCoroutine(() => enemyAlbumView.SetView(data)).Subscribe(delegate
            {
                StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
            });
        }
    }
}
