/*
 * Hotoke icon list for character memoirs; ShowView swaps it for the story list of the chosen
 * hotoke. The story list is built from two kinds of scenes: category 4 scenes cast with that
 * hotoke alone, and quest_category 2 scenes whose area_id equals the hotoke_id. It is then handed
 * to the story view controller along with the title and portrait. The story view's ReturnAction
 * shows this list again.
 */
using CalbeTia;
using Brasatia.Common.Master;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class HotokeMemoirListView : ListViewBase<HotokeAlbumIcon>
    {
        private const string NO_CHARACTER_MEMOIR = "[]";
        private const int QUESTCATEGORY_CHARAQUEST = 2;
        public CharacterStoryMemoirListController characterStoryMemoirListController;

        public void Initialize()
        {
            characterStoryMemoirListController.Initialize();
            characterStoryMemoirListController.gameObject.SetActive(false);
        }

        public void Release()
        {

        }

        public void ShowView(AlbumHotokeData hotokeData, List<AlbumSceneData> albumList)
        {
            // The story controller is activated before it is filled; this list hides itself only
            // at the end.
            characterStoryMemoirListController.gameObject.SetActive(true);

            List<MemoirData> memoirList = new List<MemoirData>();

            // 配役が1人のものを探す
            var partyScenes = MasterDataManager.Data.Scene.Where(each => each.category == 4).Where(each => each.party_hotoke != NO_CHARACTER_MEMOIR).ToList();
            foreach (var each in partyScenes)
            {
                // 配役が1人かどうか見る
                var partyList = GetPartyHotokeName(each.party_hotoke);
                // Only single-id casts count, so "[12]" matches hotoke 12 while "[12,5]" is
                // skipped even though it includes 12.
                if (partyList.Count == 1)
                {
                    // 配役した仏が同じならリストに乗せる
                    if (hotokeData.master.hotoke_id == partyList[0])
                    {
                        MemoirData memoirData = new MemoirData(null, each);
                        memoirList.Add(memoirData);
                    }
                }
            }

            // These scenes are matched by comparing area_id to the hotoke_id rather than by the
            // cast.
            var charaQuestScenes = MasterDataManager.Data.Scene.Where(each => each.quest_category == QUESTCATEGORY_CHARAQUEST).ToList();
            foreach (var each in charaQuestScenes)
            {
                // area_idが1の人と同じならリストに乗せる
                if (hotokeData.master.hotoke_id == each.area_id)
                {
                    MemoirData memoirData = new MemoirData(null, each);
                    memoirList.Add(memoirData);
                }
            }
            // Clearing first drops the boxes left from a previously shown hotoke before the new
            // list is set.
            characterStoryMemoirListController.characterStoryMemoirListViewController.ClearList();
            characterStoryMemoirListController.characterStoryMemoirListViewController.SetList(memoirList, albumList);
            characterStoryMemoirListController.characterStoryMemoirListViewController.SetTitle(hotokeData);
            characterStoryMemoirListController.characterStoryMemoirListViewController.SetCharaImage(hotokeData);
            // Returning from the story list runs this handler, which shows this list again.
            characterStoryMemoirListController.characterStoryMemoirListViewController.listView.ReturnAction += () =>
            {
                gameObject.SetActive(true);
            };

            gameObject.SetActive(false);
        }

        public void ResetList()
        {
            characterStoryMemoirListController.gameObject.SetActive(false);
            // Puts the view back into its list state with the story list hidden.
            gameObject.SetActive(true);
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
            // Each run of digits becomes one id, so "[]" gives an empty list.
            lines.ToList().ForEach(a => idList.Add(int.Parse(a)));
            return idList;
        }
    }
}
