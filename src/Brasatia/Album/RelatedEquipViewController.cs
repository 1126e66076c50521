/*
 * Related-equipment list controller that opens the equipment detail screen on icon tap: SelectIcon
 * fades out and, once the fade coroutine ends, starts the list view's ShowDetailView. SetIcon
 * forwards a given master list and album data to the base UpdateIcon with emptyRemove false, and
 * Initialize runs the base setup before the list view's own.
 */
using CalbeTia.Manager;
using System;
using UniRx;
using UnityEngine;

namespace Brasatia.Album
{
    public class RelatedEquipViewController
        : RelatedEquipListViewControllerBase<RelatedEquipView>
    {
        public override void Initialize()
        {
            base.Initialize();
            listView.Initialize();
        }


        /// Icon押下時アクション
        protected override void SelectIcon(AlbumEquipData equipData)
        {   // fadeOut->全読み込みが終わったら実行される
            Observable.FromCoroutine(() => SceneSystemManager.TransitionSceneFadeOut(0.1f))
                .Subscribe(_ =>
                {
                    StartCoroutine(listView.ShowDetailView(equipData));
                });
        }

        public override void UpdateIcon(System.Collections.Generic.List<Brasatia.Common.Master.EquipMaster> list, System.Collections.Generic.List<AlbumEquipData> albumList, bool emptyRemove)
        {
            base.UpdateIcon(list, albumList, emptyRemove);
        }
        /// リストビューのソート
        public void SetIcon(System.Collections.Generic.List<Brasatia.Common.Master.EquipMaster> list, System.Collections.Generic.List<AlbumEquipData> albumList)
        {
            UpdateIcon(list, albumList, false);
        }
    }
}
