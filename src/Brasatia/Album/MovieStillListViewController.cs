/*
 * Creates one AlbumMovieStill icon per name in movies. Each click opens that movie in the view.
 * SetList runs before the view's Initialize, and calling Initialize again adds another full set of
 * icons.
 */
using UnityEngine;

namespace Brasatia.Album
{
    /// <summary>
    /// オープニングスチルビューコントローラ
    /// </summary>
    public class MovieStillListViewController : MonoBehaviour
    {
        public MovieStillListView view;

        private const int MOVIE_TOTAL_NUM = 1; 
        /// <summary>
        /// Labels passed to the view's ShowView; the array length sets how many icons are created.
        /// </summary>
        string[] movies = { "opening" };

        public void Initialize()
        {
            SetList();
            view.Initialize();
        }

        /// <summary>
        /// ムービーリストをセット
        /// </summary>
        public void SetList()
        {
            for (int i = 0; i < movies.Length; ++i)
            {
                // for文の変数が渡せないため一旦コピー
                int idx = i;
                AlbumMovieStill icon = Instantiate(view.iconPref, view.iconHolder.transform);
                // Icons are numbered from 1, for example index 0 becomes 1, and all are loaded as
                // available.
                icon.GetComponent<AlbumMovieStill>().Load(idx + 1, true);

                icon.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    // The label is looked up when the icon is clicked, through the copied index.
                    var movieLabel = movies[idx];
                    view.ShowView(movieLabel);

                });
            }
        }
    }
}
