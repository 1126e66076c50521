/*
 * Connects equipment icon taps to the detail screen: SelectIcon fades the scene out and, after the
 * fade coroutine completes, starts the list view's ShowDetailView, which later fades back in.
 * SetIcon rebuilds the icons from the full equipment master list with emptyRemove set to false.
 */
using CalbeTia.Manager;
using Brasatia.Common.Master;
using System;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Brasatia.Album
{
    public class EquipListViewController : EquipListViewControllerBase<EquipListView>
    {
        public override void Initialize()
        {
            base.Initialize();
            listView.Initialize();
        }

        /// Icon押下時アクション
        protected override void SelectIcon(AlbumEquipData equipData)
        {
            // fadeOut->全読み込みが終わったら実行される
            Observable.FromCoroutine(() => SceneSystemManager.TransitionSceneFadeOut(0.1f))
                .Subscribe(_ =>
                {
                    StartCoroutine(listView.ShowDetailView(equipData));
                });
        }

        public override void UpdateEquipIcon(List<EquipMaster> list, List<AlbumEquipData> equipAlbumList, bool emptyRemove)
        {
            base.UpdateEquipIcon(list, equipAlbumList, emptyRemove);
        }

        /// リストビューのソート
        public void SetIcon(List<AlbumEquipData> equipAlbumList)
        {
            UpdateEquipIcon(MasterDataManager.Data.Equip, equipAlbumList, false);
        }

        public override void UpdateList()
        {
            base.UpdateList();
            

        }

    }
}
