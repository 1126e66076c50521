/*
 * Hotoke icon list controller for character memoirs. SetIcon stores the album hotoke and scene
 * lists and draws every Hotoke master entry, and tapping an icon opens that hotoke's story list
 * using the stored scene list.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using UnityEngine;
using System.Collections.Generic;

namespace Brasatia.Album
{
    public class HotokeMemoirListViewController : HotokeListViewControllerBase<HotokeMemoirListView>
    {
        public List<AlbumSceneData> albumList;

        public override void Initialize()
        {
            base.Initialize();
            hotokeListView.Initialize();
        }

        protected override void SelectIcon(AlbumHotokeData hotokeData)
        {
            hotokeListView.ShowView(hotokeData, albumList);
        }

        public override void UpdateHotokeIcon(List<HotokeMaster> list, List<AlbumHotokeData> hotokeAlbumList, bool emptyRemove)
        {
            base.UpdateHotokeIcon(list, hotokeAlbumList, emptyRemove);
        }

        public void SetIcon(List<AlbumHotokeData> hotokeAlbumList, List<AlbumSceneData> albumlist)
        {
            this.hotokeAlbumList = hotokeAlbumList;
            this.albumList = albumlist;
            // Passing emptyRemove as false lists all master hotoke, not only those in
            // hotokeAlbumList.
            UpdateHotokeIcon(MasterDataManager.Data.Hotoke, hotokeAlbumList, false);
        }
    }

}
