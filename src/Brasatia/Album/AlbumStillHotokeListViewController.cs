/*
 * Drives the Hotoke icon list on the album screen through HotokeListViewControllerBase. SetIcon
 * stores the player's album data and rebuilds the icons from the full master Hotoke table.
 * Choosing an icon fades the scene out first and then starts the view's detail coroutine.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CalbeTia;
using Brasatia.Common.Master;
using UniRx;
using CalbeTia.Manager;

namespace Brasatia.Album
{
    /// <summary>
    /// ちっちゃい神キャラアルバムリストビューコントローラクラス。
    /// </summary>
    public class AlbumStillHotokeListViewController : HotokeListViewControllerBase<AlbumStillHotokeListView>
    {
        public override void Initialize()
        {
            base.Initialize();

            hotokeListView.Initialize();
        }

        /// <summary>
        /// アイコン選択
        /// </summary>
        /// <param name="hotokeData"></param>
        protected override void SelectIcon(AlbumHotokeData hotokeData)
        {
            // FromCoroutine starts the fade only when Subscribe is called, and it emits once after
            // the coroutine completes. Because of this, ShowDetailView begins after the 0.1
            // fade-out rather than alongside it.
            Observable.FromCoroutine(() => SceneSystemManager.TransitionSceneFadeOut(0.1f))
                .Subscribe(_ => StartCoroutine(this.hotokeListView.ShowDetailView()));
        }

        public override void UpdateHotokeIcon(List<HotokeMaster> list, List<AlbumHotokeData> hotokeAlbumList, bool emptyRemove)
        {
            base.UpdateHotokeIcon(list, hotokeAlbumList, emptyRemove);
        }

        /// <summary>
        /// アイコンデータ設定
        /// </summary>
        /// <param name="hotokeAlbumList"></param>
        public void SetIcon(List<AlbumHotokeData> hotokeAlbumList)
        {
            // The list is kept in the base class field so that later refreshes can use the same
            // album data.
            this.hotokeAlbumList = hotokeAlbumList;
            // The icons are always built against every master Hotoke entry, with emptyRemove
            // passed as false.
            this.UpdateHotokeIcon(MasterDataManager.Data.Hotoke, hotokeAlbumList, false);
        }
    }
}
