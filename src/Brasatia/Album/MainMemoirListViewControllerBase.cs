/*
 * Shared logic for lists of memoir group icons. UpdateList stores the groups and album data, then
 * walks the groups and gives each non-empty one the next icon from listView.iconBuffer. New icons
 * are made only when that pool runs short. Each icon's click handler is bound to call the
 * subclass's SelectList with that group and its index, and the icon is loaded with a flag saying
 * whether any of its scenes appears in the album data. Leftover pooled icons are cleared.
 * Initialize hooks the view's empty toggle to re-run UpdateList with the last stored lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Adv;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public abstract class MainMemoirListViewControllerBase<T> : MonoBehaviour where T : ListViewBase <MainMemoirListBox>
    {
        /// <summary>
        /// Close emits 0 on this subject.
        /// </summary>
        public Subject<int> OnCloseList = new Subject<int>();

        protected List<List<SceneMaster>> list;

        protected List<AlbumSceneData> albumList;

        //一覧本体
        public T listView;
        //初期化
        public virtual void Initialize()
        {
            //空白のアイコンの表示切替えを監視する
            if (listView.emptyToggle != null)
            {
               // Re-runs with the stored fields, so it relies on the groups and album data from
               // the latest UpdateList call.
               listView.emptyToggle.onValueChanged.AddListener(_ => UpdateList(list, albumList));
			   listView.emptyToggle.SetPlaySE(SeId.ID_00002_CANCEL);
            }

        }
        /// <summary>
        /// 一覧を更新します。
        /// </summary>
        public virtual void UpdateList(List<List<SceneMaster>> list ,List<AlbumSceneData> albumList)
        {
            // Kept so the empty toggle handler can rebuild the same list later.
            this.list = list;
			this.albumList = albumList;
            var temp = list;
            // The groups skipped as empty take no icon, so the icons are counted apart from the groups.
            var iconIndex = 0;
            for (var i = 0; i < temp.Count; i++)
            {
                var dataList = temp[i];

				//思い出のデータがなければスルー
				if (dataList.Count == 0)
				{
					// The group index i still advances, so icons stay packed while the index
					// passed to SelectList and Load stays that of the input list.
					continue;
				}
				//一覧の数がボタンの数が満たなかったら生成し押下時のイベントをセットする
				int id = i;
				// Icons are created only when the buffer is shorter than the groups shown. Existing ones
				// are reused.
				if (iconIndex + 1 > listView.iconBuffer.Count)
                {
                    // The new icon is parented under iconHolder and always lands at index
                    // iconIndex, because every earlier slot is already filled.
                    listView.iconBuffer.Add(Instantiate(listView.iconPref, listView.iconHolder.transform));
                    var icon = listView.iconBuffer[iconIndex];

                    //一覧のボタンが押下された時
					listView.iconBuffer[iconIndex].GetComponent<Button>().onClick.AddListener(
						() =>
						{
							//押下された思い出に紐づく思い出を表示
                            SelectList(dataList, albumList, id);
						}
					);
					listView.iconBuffer[iconIndex].GetComponent<Button>().SetPlaySE(SeId.ID_00001_CONFIRM);
                }
                //満たしていたらイベントを再セットする
                else
                {
					var button = listView.iconBuffer[iconIndex].GetComponent<Button>();
					if (button != null)
					{
						// A reused icon may still hold the handler of a previous group, so its
						// click listeners are removed before the current group is bound.
						button.GetComponent<Button>().onClick.RemoveAllListeners();
					}
					var icon = list[i];
					listView.iconBuffer[iconIndex].GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
							//押下された思い出に紐づく思い出を表示
                            SelectList(dataList, albumList, id);
                        }
                    );
                }

                int count = 0;

                //思い出で見たもの見ていないものを区別する
                if (albumList.Count != 0)
                {
                    foreach (var listData in dataList)
                    {
                        // Counts album entries whose master has this scene id. For scenes 101 and
                        // 102, with one album entry for 102, count ends at 1 and the icon is
                        // flagged as viewed.
                        var eventSceneList = albumList.Select(each => each.master).Where(a => a.scene_id == listData.scene_id).ToList();
                        count += eventSceneList.Count();
                    }
                }
				var view = count == 0 ? false : true;

                //項目をロードする
                listView.iconBuffer[iconIndex++].Load(dataList, view, i);
            }
            
            if (listView.numText)
            {
                // Shows the album entry count over the number of groups, empty ones included. For
                // example, 12 entries and 9 groups give "12/9".
                listView.numText.text = albumList.Count.ToString() + "/" + list.Count.ToString();
            }


            //余剰分があったらクリアする
            if (listView.iconBuffer.Count > iconIndex)
            {
                // Clears every pooled icon from iconIndex to the end. They stay in the buffer for
                // reuse by the next UpdateList.
                for (int i = listView.iconBuffer.Count, n = iconIndex; n < i; n++)
                {
                    listView.iconBuffer[n].Clear();
                }
            }
        }

		/// <summary>
		/// 選択された際に呼ばれます
		/// </summary>
        protected virtual void SelectList(List<SceneMaster> list, List<AlbumSceneData> data, int id)
        { }
        
        /// <summary>
        /// 一覧を閉じます。
        /// </summary>
        protected void Close()
        {
            OnCloseList.OnNext(0);
        }

        /// <summary>
        /// True when a QuestArea row has this area id.
        /// </summary>
        bool IsArea(int area_id)
        {
            var data = MasterDataManager.Data.QuestArea.Find(a => a.area_id == area_id);
            return data != null;
        }

        
    }
}
