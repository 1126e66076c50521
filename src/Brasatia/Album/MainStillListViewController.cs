/*
 * Builds the main story still album from master scenes with quest_category 0 and a party_hotoke of
 * exactly "[]". It gathers their stills in scene order and passes them to UpdateList.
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
    // メインストーリーライズビューコントローラ
    public class MainStillListViewController : AlbumStillListViewControllerBase<MainStillListView>
    {
        private readonly int MAIN_SCENE = 0;
        /// <summary>
        /// Compared as an exact string, so a value such as "[ ]" does not count as having no
        /// character.
        /// </summary>
        private readonly string NO_CHARACTER = "[]";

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
            this.gameObject.SetActive(true);
        }

        public void SetIcon(List<AlbumSceneData> albumList)
        {
            // A scene must match both the category and the empty party string to be included.
            var mainScenarios = MasterDataManager.Data.Scene.Where(each => each.quest_category == MAIN_SCENE && each.party_hotoke == NO_CHARACTER).ToList();

            var list = new List<StillMaster>();
            foreach (var mainMemoir in mainScenarios)
            {
                // Each selected scene triggers a full scan of the master Still table.
                list.AddRange(MasterDataManager.Data.Still.Where(each => each.scene_id == mainMemoir.scene_id).ToList());
            }

            this.UpdateList(list, albumList, false);
        }
    }
}
