/*
 * Builds the main-story memoir groups from the scene master and hands them to the shared list
 * logic in the base class. SetList keeps scenes whose category matches MAIN_SCENE and whose party
 * value is "[]". It puts area-0 scenes with ids below 1000 in the first group, then adds one group
 * per quest area with an id below 100. The base UpdateList lays out one icon per non-empty group.
 * Tapping an icon calls SelectList, which shows that group's scenes in listView.
 */
using UniRx;
using UnityEngine.UI;
using Brasatia.Common.Master;
using System.Collections.Generic;
using System.Linq;

namespace Brasatia.Album
{

    public class MainMemoirListViewController : MainMemoirListViewControllerBase<MainMemoirListView>
    {

        /// <summary>
        /// Not assigned anywhere in this class, so the category filter in SetList compares against
        /// 0.
        /// </summary>
        private readonly int MAIN_SCENE;

        /// <summary>
        /// Compared as exact text with party_hotoke, so only scenes whose value is the literal "[]"
        /// pass.
        /// </summary>
        private readonly string NO_CHARACTER = "[]";

        private List<List<QuestMaster>> mainQuestList;

        public MainMemoirListViewController()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            listView.Initialize();
        }

        /// <summary>
        /// 選択された際に呼ばれます
        /// </summary>
        protected override void SelectList(List<SceneMaster> list, List<AlbumSceneData> dataList, int id)
        {
            // The group index id is not used here; the view gets the tapped group and the whole
            // album list.
            listView.ShowView(list, dataList);
        }

        /// <summary>
        /// 一覧を更新します。
        /// </summary>
        public override void UpdateList(List<List<SceneMaster>> list, List<AlbumSceneData> albumList)
        {
            base.UpdateList(list, albumList);
        }

		


        /// <summary>
        /// クエストデータをもとに思い出のリストを下の中で重複するものも含めて生成する
        /// </summary>
		public void SetList(List<AlbumSceneData> albumList)
        {
			//メインシーンを全部取ってくる
            var firstSetList = MasterDataManager.Data.Scene.Where(each => each.quest_category == MAIN_SCENE && each.party_hotoke == NO_CHARACTER).ToList();
            //秘石イベントのデータがエリアのデータとして入っていたので無視する
            //これでarea_idが0のデータを抜き出してくる
            var priStones = firstSetList.Where(each => each.area_id == 0).ToList();
            //SceneMatserのscene_idが3桁のところまでを取ってくる
			priStones = priStones.Where(each => each.scene_id < 1000).ToList();
			//秘石以外のクエスト
            var questScene = firstSetList.Where(each => each.area_id != 0).ToList();
			//エリアを取ってくる
            var questArea = MasterDataManager.Data.QuestArea.Where(each => each.area_id < 100).ToList() ;

            var scene = new List<List<SceneMaster>>();
            // The area-0 group always takes index 0, even when empty. The base loop skips empty
            // groups but still counts them, so the index given to SelectList stays in step with
            // this list.
            scene.Add(priStones);
            
			foreach (var area in questArea)
            {
                // An area with no matching scene yields an empty group, which gets no icon in the
                // base list.
                var areaScenes = firstSetList.Where(a => a.area_id == area.area_id).ToList();
                scene.Add(areaScenes);
            }
            //格納したものに対して上の一覧を生成する
			UpdateList(scene, albumList);

        }
    }
}
