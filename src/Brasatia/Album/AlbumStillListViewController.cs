/*
 * Still list controller over AlbumStillListView: Initialize runs the base setup and then the
 * view's tab setup. List building is left to the base UpdateList.
 */
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.MVC;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Item;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Brasatia.Mission;

namespace Brasatia.Album
{
    public class AlbumStillListViewController : AlbumStillListViewControllerBase<AlbumStillListView>
    {
        public AlbumStillListViewController()
        {
        }
        
        public override void Initialize()
        {
            base.Initialize();
            listView.Initialize();
        }

        /// <summary>
        /// Selecting a still does nothing in this view.
        /// </summary>
        protected override void SelectList(StillMaster data,List<StillMaster> stillMasterList)
        {
        }

        public override void UpdateList(List<StillMaster> list, List<AlbumSceneData> albumList,bool emptyRemove)
        {
            base.UpdateList(list, albumList, emptyRemove);
        }
        
        /// <summary>
        /// Stores the scenes first, then rebuilds with an empty still list, keeping empty entries.
        /// </summary>
        public void SetIcon(List<AlbumSceneData> albumList)
        {
            this.albumList = albumList;
            UpdateList(new List<StillMaster>(), albumList, false);
        }
    }
}
