/*
 * Entry component for the movie album; Initialize passes on to its MovieStillListViewController.
 */
using UnityEngine;

namespace Brasatia.Album
{
    /// <summary>
    /// ムービースチルコントローラ
    /// </summary>
    public class MovieStillController : MonoBehaviour
    {
        public MovieStillListViewController movieStillListViewController;

        public void Initialize()
        {
            this.movieStillListViewController.Initialize();
        }
    }
}
