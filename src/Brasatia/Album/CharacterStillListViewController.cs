/*
 * Builds the still list for one Hotoke. It takes scenes whose party_hotoke lists exactly that
 * Hotoke's id, then adds scenes with quest_category 2 whose area_id equals the id. It gathers
 * their stills in scene order and passes them to UpdateList with emptyRemove false. Selecting an
 * unlocked still runs the view's ShowView coroutine.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using CalbeTia;
using Brasatia.Common.Master;
using UniRx;
using System.Linq;
using CalbeTia.Manager;

namespace Brasatia.Album
{
    /// <summary>
    /// ちっちゃい神キャラアルバムの立ち絵リストを管理するビューコントローラ
    /// </summary>
    public class CharacterStillListViewController : AlbumStillListViewControllerBase<CharacterStillListView>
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
            // Hides both the wide view and the list itself, unlike the other still controllers,
            // which reactivate themselves.
            this.listView.stillWideView.gameObject.SetActive(false);
            this.listView.gameObject.SetActive(false);
        }

        public void SetIcon(AlbumHotokeData hotokeData, List<AlbumSceneData> albumList)
        {
            var scenarios = MasterDataManager.Data.Scene.Where(each => {
                List<int> partyHotokeIds = GetPartyHotokeName(each.party_hotoke);
                // For example, "[12]" gives [12] and matches hotoke_id 12, while "[12,15]" gives
                // two ids and is excluded.
                return partyHotokeIds.Count == 1 && partyHotokeIds[0] == hotokeData.master.hotoke_id;
            }).ToList();

            // These scenes are matched by area_id against the Hotoke id, not by party_hotoke.
            var categories = MasterDataManager.Data.Scene.Where(each => each.quest_category == 2 && each.area_id == hotokeData.master.hotoke_id).ToList();
            scenarios.AddRange(categories);

            var list = new List<StillMaster>();
            foreach (var scene in scenarios)
            {
                // Each scene triggers a full scan of the master Still table.
                list.AddRange(MasterDataManager.Data.Still.Where(each => each.scene_id == scene.scene_id).ToList());
            }

            this.UpdateList(list, albumList, false);
        }


        /// <summary>
        /// Replaces every non-digit with a space, splits with empty entries dropped, and parses
        /// each run. For example, "[3, 17]" gives [3, 17], "[]" gives an empty list, and "-5" gives
        /// 5. A digit run beyond int range makes int.Parse throw.
        /// </summary>
        private List<int> GetPartyHotokeName(string partyHotoke)
        {
            Regex regex = new Regex(@"[^0-9]");
            string replace = regex.Replace(partyHotoke, " ");

            var tmp = replace.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var idList = new List<int>();
            tmp.ToList().ForEach(a => idList.Add(int.Parse(a)));



            return idList;
        }
    }
}
