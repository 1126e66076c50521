/*
 * Builds the event still album from every master scene with quest_category EVENT_SCENE. It gathers
 * each scene's stills in scene order and passes them to the base UpdateList, which marks the ones
 * unlocked by albumList.
 */
using System.Collections.Generic;
using UnityEngine;
using CalbeTia;
using Brasatia.Common.Master;
using UniRx;
using System.Linq;
using CalbeTia.Manager;

namespace Brasatia.Album
{
    /// <summary>
    /// イベントスチルを管理するビューコントローラ
    /// </summary>
    public class EventStillListViewController : AlbumStillListViewControllerBase<EventStillListView>
    {
        /// <summary>
        /// quest_category value that SetIcon matches for this album.
        /// </summary>
        private const int EVENT_SCENE = 1;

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
            // After the wide view is hidden, this controller's object is reactivated.
            this.gameObject.SetActive(true);
        }

        public void SetIcon(List<AlbumSceneData> albumList)
        {
            // FindAll keeps the master scene order, and that order sets the order of the icons.
            List<SceneMaster> scenes = MasterDataManager.Data.Scene.FindAll(a => a.quest_category == EVENT_SCENE); //シナリオフィルタ
            List<StillMaster> list = new List<StillMaster>();
            foreach (var scene in scenes)
            {
                // Each scene triggers a full scan of the master Still table.
                list.AddRange(MasterDataManager.Data.Still.Where(each => each.scene_id == scene.scene_id).ToList());
            }
            this.UpdateList(list, albumList, false);
        }
    }
}
