/*
 * Concrete seat list controller that shows every seat master row with owned seats marked, and
 * opens a seat's detail page when an owned icon is clicked.
 */
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album;
using Brasatia.Protocol.Album.Get;
using System.Collections.Generic;
using UniRx;

namespace Brasatia.Album
{
    public class SeatListViewController : SeatListViewControllerBase<SeatListView>
    {
        public override void Initialize()
        {
            base.Initialize();
            listView.Initialize();
        }

        protected override void SelectIcon(SeatMaster seatData)
        {
            // The fade-out must finish before the detail page is built, so ShowDetailView starts
            // inside the subscription.
            Observable.FromCoroutine(() => SceneSystemManager.TransitionSceneFadeOut(0.1f), false).Subscribe((Unit _) =>
            {
                StartCoroutine(listView.ShowDetailView(seatData));
            });
        }

        public override void UpdateSeatIcon(List<SeatMaster> list, List<AlbumSeatData> seatAlbumList, bool emptyRemove)
        {
            base.UpdateSeatIcon(list, seatAlbumList, emptyRemove);
        }

        public void SetIcon(List<AlbumSeatData> seatAlbumlist)
        {
            // Passes the full seat master list with emptyRemove false, so unowned seats appear
            // too.
            UpdateSeatIcon(MasterDataManager.Data.Seat, seatAlbumlist, false);
        }

        public override void UpdateList()
        {
            base.UpdateList();
        }
    }
}
