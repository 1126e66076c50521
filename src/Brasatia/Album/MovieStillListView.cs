/*
 * Icon list for movies. ShowView creates a new StillMovieView under this object for the given file
 * name, and that instance is destroyed when its back action runs.
 */
using UnityEngine;
using CalbeTia;
using Brasatia.Common.Master;
using UniRx;
using CalbeTia.Manager;

namespace Brasatia.Album
{
    /// <summary>
    /// ムービースチルリストビュー
    /// </summary>
    public class MovieStillListView : ListViewBase<AlbumMovieStill>
    {
        public StillMovieView stillWide;

        public void Initialize()
        {
            
        }

        public void Release()
        {
        }

        public void ShowView(string filename)
        {
            // A fresh instance is created each time, so several can exist if ShowView is called
            // again before back.
            StillMovieView pref = Instantiate(stillWide);
            pref.transform.SetParent(this.transform, false);
            pref.gameObject.SetActive(true);

            pref.Initialize(filename);

            pref.BackAction += () =>
            {
                // Reactivates this object and then destroys the instance.
                gameObject.SetActive(true);
                Destroy(pref.gameObject);
            };
        }
    }
}
