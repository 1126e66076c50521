/*
 * Seat icon list view that opens a SeatAlbumView detail page for a chosen seat and hides the
 * header while that page is up.
 */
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
        /// Runs after the list has faded out: it hides the header and puts the detail page in
        /// front, then fades the scene in once SetView finishes. EndAction undoes this when the
        /// page closes by showing the header and fading in again.
        /// </summary>
        public IEnumerator ShowDetailView(SeatMaster seatData)
        {
            SeatAlbumView seatView = Instantiate(SeatAlbumView);
            seatView.transform.localPosition = Vector3.zero;
            seatView.transform.localScale = Vector3.one;
            seatView.EndAction += delegate
            {
                HeaderManager.controller.headerVisible = true;
                StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
            };
            HeaderManager.controller.headerVisible = false;
            HeaderManager.SetFrontUI(seatView.gameObject);
            yield return seatView.Initialize();
            Observable.FromCoroutine(() => seatView.SetView(seatData.seat_id), false).Subscribe(delegate
            {
                StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
            });
        }
    }
}
