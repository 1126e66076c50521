/*
 * Controller for the Hotoke still album. SetIcon stores both the Hotoke and scene album lists,
 * then builds icons from the master Hotoke table. Selecting an icon passes the stored scene list
 * to the view so it can open that Hotoke's stills.
 */
using System.Collections.Generic;
using UnityEngine;
using CalbeTia;
using Brasatia.Common.Master;
using Brasatia.Album;
using UniRx;
using CalbeTia.Manager;

namespace Brasatia.Album
{
    public class HotokeStillListViewController : HotokeListViewControllerBase<HotokeStillListView>
    {
        /// <summary>
        /// Set by SetIcon and handed to the view on selection; it is null until SetIcon runs.
        /// </summary>
        private List<AlbumSceneData> sceneAlbumList;
        public override void Initialize()
        {
            base.Initialize();
            this.hotokeListView.Initialize();
        }

        protected override void SelectIcon(AlbumHotokeData hotokeData)
        {
            this.hotokeListView.ShowView(hotokeData, sceneAlbumList);
        }

        public override void UpdateHotokeIcon(List<HotokeMaster> list, List<AlbumHotokeData> hotokeAlbumList, bool emptyRemove)
        {
            base.UpdateHotokeIcon(list, hotokeAlbumList, emptyRemove);
        }

        /// <summary>
        /// View情報のリセット
        /// </summary>
        public void ResetView() 
        {
            // The Hotoke list is shown first, then the child still view is reset, which hides that
            // view's wide view and list.
            this.hotokeListView.gameObject.SetActive(true);
            this.hotokeListView.characterStillListController.characterStillListViewController.ResetStillView();
        }

        public void SetIcon(List<AlbumHotokeData> hotokeAlbumList, List<AlbumSceneData> sceneAlbumList)
        {
            this.hotokeAlbumList = hotokeAlbumList;
            this.sceneAlbumList = sceneAlbumList;

            this.UpdateHotokeIcon(MasterDataManager.Data.Hotoke, hotokeAlbumList, false);
        }
    }
}
