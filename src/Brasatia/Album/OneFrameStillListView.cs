/*
 * List of AlbumOneFrameStill icons. ShowView puts a sprite in the StillOneFrameWide view and hides
 * this list until the wide view's back action shows it.
 */
using UnityEngine;
using CalbeTia;
using Brasatia.Common.Master;
using UniRx;
using CalbeTia.Manager;

namespace Brasatia.Album
{
    public class OneFrameStillListView : ListViewBase<AlbumOneFrameStill>
    {
        public StillOneFrameWide stillOneFrameWideView;

        public void Initialize()
        {
            this.stillOneFrameWideView.gameObject.SetActive(false);
        }

        public void Release()
        {
        }

        public void ShowView(Sprite sprite)
        {
            this.stillOneFrameWideView.gameObject.SetActive(true);
            this.stillOneFrameWideView.Initialize(sprite);

            // A handler is added on each ShowView call, and each reactivates the list.
            this.stillOneFrameWideView.BackAction += () =>
            {
                gameObject.SetActive(true);
            };

            this.gameObject.SetActive(false);
        }
    }
}
