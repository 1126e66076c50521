/*
 * Icon list view for seats whose Initialize, Release and ShowDetailView have empty bodies.
 */
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class RelatedSeatView : ListViewBase<AlbumSeatIcon>
    {
        public void Initialize()
        {

        }

        public void Release()
        {

        }

        public void ShowDetailView(SeatMaster data)
        {
        }
    }
}
