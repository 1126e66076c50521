/*
 * Opens the hotoke album detail screen. ShowDetailView hides the header, places a new detail view
 * in front, runs its SetView coroutine, and fades in when that finishes. When the detail view
 * ends, its EndAction shows the header again and fades in.
 */
using System;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Album;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
	/// <summary>
	/// 仏アルバム一覧画面のView.
	/// </summary>
	public class HotokeListView : ListViewBase<HotokeAlbumIcon>
	{
		[SerializeField]
		private HotokeAlbumView HotokeAlbumView;

		/// <summary>
		/// 初期化.
		/// </summary>
		public void Initialize()
		{
		}
		public void Release()
		{
		}

		public void ShowDetailView(AlbumHotokeData data, List<AlbumEquipData> albumEquipList)
		{
			HotokeAlbumView detailView = Instantiate<HotokeAlbumView>(this.HotokeAlbumView);
			detailView.transform.localPosition = Vector3.zero;
			detailView.transform.localScale = Vector3.one;
			// The handler is added before SetView starts, so closing the detail view restores the
			// header.
			detailView.EndAction += () => {
				HeaderManager.controller.headerVisible = true;
				StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
			};
			HeaderManager.controller.headerVisible = false;
			HeaderManager.SetFrontUI(detailView.gameObject);
			Observable.FromCoroutine(() => detailView.SetView(data, albumEquipList))
				.Subscribe(_=> {
					StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
				});
		}
	}
}
