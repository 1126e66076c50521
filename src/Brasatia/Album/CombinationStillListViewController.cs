/*
 * Controller for the combination still album. Selecting an entry opens the wide view through the
 * list view's ShowView coroutine.
 */
using System.Collections.Generic;
using UnityEngine;
using CalbeTia;
using Brasatia.Common.Master;
using UniRx;
using CalbeTia.Manager;

namespace Brasatia.Album
{
    /// <summary>
    /// 合体スチルを管理するビューコントローラ
    /// </summary>
    public class CombinationStillListViewController : AlbumStillListViewControllerBase<CombinationStillListView>
    {
        public override void Initialize()
        {
            base.Initialize();

            listView.Initialize();
        }

        protected override void SelectList(StillMaster data, List<StillMaster> stillMasterList)
        {
            StartCoroutine(listView.ShowView(data, stillMasterList));
        }

        public override void UpdateList(List<StillMaster> list, List<AlbumSceneData> albumList, bool emptyRemove)
        {
            base.UpdateList(list, albumList, emptyRemove);
        }

        /// <summary>
        /// 立ち絵スチル・解説スチルの表示をリセットする
        /// </summary>
        public void ResetStillView() 
        {
            this.listView.stillWideView.gameObject.SetActive(false);
            // Activates this controller's own object, not listView.
            this.gameObject.SetActive(true);
        }

        public void SetIcon(List<AlbumSceneData> albumList)
        {
            // The list is always empty. UpdateList therefore shows "0/0" and clears every pooled
            // icon.
            List<StillMaster> list = new List<StillMaster>();
            this.UpdateList(list, albumList, false);
        }
    }
}
