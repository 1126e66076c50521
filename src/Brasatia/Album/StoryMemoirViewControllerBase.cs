/*
 * Shared list logic for story memoir entries. UpdateList maps each MemoirData to the pooled entry
 * at the same index and makes new entries only when listView.iconBuffer is short. A new entry's
 * click handler reads icon.data at tap time, so a reused entry needs no rebinding once Load
 * replaces its data. An entry is clickable only when some album entry has its scene id. The
 * counter shows how many album entries matched over the number of entries. Entries past the list
 * length are cleared, and subclasses override SelectListBox to act on a tap.
 */
using System;
using CalbeTia;
using System.Collections.Generic;
using System.Linq;
using CalbeTia.Manager;
using Brasatia.Adv;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CalbeTia.Sound;

namespace Brasatia.Album
{
    public class StoryMemoirViewControllerBase<T> : MonoBehaviour where T : ListViewBase<StoryMemoirListBox>
    {
        public Subject<int> OnCloseList = new Subject<int>();

        protected List<MemoirData> list;

        protected List<AlbumSceneData> albumList;
        
        //一覧本体
        public T listView;
        //初期化
        public virtual void Initialize()
        {
        }
        /// <summary>
        /// 一覧を更新します。
        /// </summary>
        public virtual void UpdateList(List<MemoirData> list, List<AlbumSceneData> albumList)
        {
			this.list = list;
            
            int length = list.Count;
            int viewCount = 0;
            for(int i = 0; i < length; i++)
            {
                //一覧の数がボタンの数が満たなかったら生成し押下時のイベントをセットする
                if(i + 1 > listView.iconBuffer.Count)
                {
                    listView.iconBuffer.Add(Instantiate(listView.iconPref, listView.iconHolder.transform));

                    var icon = listView.iconBuffer[i];
                    // Resets the new entry's local position inside iconHolder.
                    icon.gameObject.transform.localPosition = Vector3.zero;

                    //一覧のボタンが押下された時
                    listView.iconBuffer[i].GetComponent<Button>().onClick.AddListener(
                        () =>
                        {
                            //押下された思い出に紐づく思い出を表示
                            SelectListBox(icon.data);

                        }
                    );
                    listView.iconBuffer[i].GetComponent<Button>().SetPlaySE(SeId.ID_00001_CONFIRM);
                }
                //シーン数分のリストの数を生成する
                var viewList = albumList.Where(each => each.scene.scene_id == list[i].master.scene_id).ToList();
                var view = viewList.Count == 0 ? false : true;
                listView.iconBuffer[i].Load(list[i], view);
                viewCount += viewList.Count;

            }
            
            if (listView.numText)
            {
                listView.numText.text = viewCount.ToString() + "/" + length.ToString();
            }

            //余剰分があったらクリアする
            if (listView.iconBuffer.Count > list.Count)
            {
                // Clears every pooled entry from index list.Count to the end. They stay in the
                // buffer for later reuse.
                for (int i = listView.iconBuffer.Count, n = list.Count; n < i; n++)
                {
                    listView.iconBuffer[n].Clear();
                }
            }
        }


		/// <summary>
		/// 選択された際に呼ばれます
		/// </summary>
        protected virtual void SelectListBox(MemoirData data)
        { }
        
        /// <summary>
        /// 一覧を閉じます。
        /// </summary>
        protected void Close()
        {
            OnCloseList.OnNext(0);
        }

        
    }
}
