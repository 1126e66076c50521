using CalbeTia.Manager;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album;
using Brasatia.Protocol.Album.Get;
using System.Collections;
using CalbeTia;
using UniRx;
using UnityEngine;

namespace Brasatia.Album
{
    public class SeatListView : ListViewBase<AlbumSeatIcon>
    {
        [SerializeField]
        private SeatAlbumView SeatAlbumView;

        public void Initialize()
        {
        }

        public void Release()
        {
        }

        /// <summary>
        /// Hides the header while the detail view is open; EndAction restores it and fades back in
        /// when the view closes.
        /// </summary>
        public IEnumerator ShowDetailView(SeatMaster seatData)
        {
            SeatAlbumView view2 = Instantiate(SeatAlbumView);
            view2.transform.localPosition = Vector3.zero;
            view2.transform.localScale = Vector3.one;
            view2.EndAction += delegate
            {
                HeaderManager.controller.headerVisible = true;
                StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
            };
            HeaderManager.controller.headerVisible = false;
            HeaderManager.SetFrontUI(view2.gameObject);
            yield return view2.Initialize();
            // The fade-in starts only after SetView has filled in the seat, so the empty view is
            // never seen.
            Observable.FromCoroutine(() => view2.SetView(seatData.seat_id), false).Subscribe(delegate
            {
                StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
            });
        }
    }
}
