/*
 * Builds the combination memoir list from master data. Only cleared scenes whose party_hotoke
 * holds at least two ids are listed, and selecting an entry hands its scene id to the view for
 * playback.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Brasatia.Album
{
    public class CombinationMemoirListViewController : CombinationMemoirListViewControllerBase<CombinationMemoirListView>
    {
        // ナレーションのみの記憶は省く
        private const string HOTOKE_EMPTY = "[]";


        /// <summary>
        /// 記憶一覧
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            listView.Initialize();
        }

        protected override void SelectList(AlbumSceneData data)
        {
            // The id comes from the album response scene, not from a master row.
            int scene_id = data.scene.scene_id;
            listView.ShowView(scene_id);
        }

        public override void UpdateList(List<SceneMaster> list, List<AlbumSceneData> albumList, bool emptyRemove)
        {
            base.UpdateList(list, albumList, emptyRemove);
        }

        public void SetList(List<AlbumSceneData> albumList)
        {
            // For example, party_hotoke "[4]" gives one id and is dropped, "[4,9]" gives two and
            // is kept, and "[]" gives none.
            var tmpList = MasterDataManager.Data.Scene.Where(each => each.is_clear == 1).Where(each => GetPartyHotokeName(each.party_hotoke).Count >= 2).ToList();
            UpdateList(tmpList, albumList, false);
        }

        private List<int> GetPartyHotokeName(string partyHotoke)
        {
            // 数字以外を削除する正規表現
            var regex = new Regex("[^0-9]");
            // partyHotokeの例[1,2,45,67,78]
            string result = regex.Replace(partyHotoke, " ");
            // 仏のidの配列を作る
            // 例　{"1", "2","45","67","78"}
            string[] lines = result.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries);

            List<int> idList = new List<int>();
            // Each run of digits becomes one int; int.Parse throws if a run exceeds the int range.
            lines.ToList().ForEach(a => idList.Add(int.Parse(a)));
            return idList;
        }
    }
}
