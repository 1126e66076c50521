using System;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.Manager;
using Brasatia;
using Brasatia.Album;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;
using UniRx;

namespace Brasatia.Album
{
	/// <summary>
	/// 仏アルバム一覧画面のViewの制御処理.
	/// </summary>
	public class HotokeListViewController : HotokeListViewControllerBase<HotokeListView>
	{
		/// <summary>
		/// 表示する仏画像のビットフラグ.
		/// 
		/// サーバーから返却された、表示する仏画像or表示しない仏画像のビットフラグと
		/// OR演算しているため、一致するものがあれば表示する
		/// </summary>
		public enum ImageFlag
		{
			/// <summary>
			/// A shown-image flag is included when its bit is set in the server's value; bit 0 (1)
			/// is the default image.
			/// </summary>
			IMAGE_FLAG_DEFAULT = 1,
			/// <summary>
			/// 表示する仏画像のビットフラグ:2^1(2)
			/// </summary>
			IMAGE_FLAG_BACK = 2,
			/// <summary>
			/// 表示する仏画像のビットフラグ:2^2(4)
			/// </summary>
			IMAGE_FLAG_BATTLE = 4,
			/// <summary>
			/// 表示する仏画像のビットフラグ:2^3(8)
			/// </summary>
			IMAGE_FLAG_BATTLE_DAMAGE = 8,
			/// <summary>
			/// 表示する仏画像のビットフラグ:2^4(16)
			/// </summary>
			IMAGE_FLAG_DUTY = 16,
		}

		/// <summary>
		/// セリフ表示するフラグ. 11種類が表示する場所に対し1ずつ左シフトされている.
		/// サーバから返却された、セリフ表示するフラグとOR演算し、いずれかが一致するセリフを表示する.
		/// 
		/// </summary>
		public enum SerifFlag
		{
			/// <summary>
			///  セリフ表示フラグ:2^0(1)
			/// </summary>
			SERIF_FLAG_GET = 1,
			/// <summary>
			///  セリフ表示フラグ:2^1(2)
			/// </summary>
			SERIF_FLAG_MANDALA_SQUARE_ATK = 2,
			/// <summary>
			/// セリフ表示フラグ:2^2(4)
			/// </summary>
			SERIF_FLAG_MANDALA_SQUARE_DEF = 4,
			/// <summary>
			/// セリフ表示フラグ:2^3(8)
			/// </summary>
			SERIF_FLAG_MANDALA_SQUARE_CRI = 8,
			/// <summary>
			/// セリフ表示フラグ:2^4(16)
			/// </summary>
			SERIF_FLAG_MANDALA_SQUARE_SCENE = 16,
			/// <summary>
			/// セリフ表示フラグ:2^5(32)
			/// </summary>
			SERIF_FLAG_MANDALA_OPEN = 32,
			/// <summary>
			/// セリフ表示フラグ:2^6(64)
			/// </summary>
			SERIF_FLAG_MANDALA_COMPLETE = 64,
			/// <summary>
			/// セリフ表示フラグ:2^7(128)
			/// </summary>
			SERIF_FLAG_ANNIVERSARY_1ST = 128,
			/// <summary>
			/// セリフ表示フラグ:2^8(256)
			/// </summary>
			SERIF_FLAG_ANNIVERSARY_2ND = 256,
			/// <summary>
			/// セリフ表示フラグ:2^9(512)
			/// </summary>
			SERIF_FLAG_USER_ANNIVERSARY_1ST = 512,
			/// <summary>
			/// セリフ表示フラグ:2^10(1024)
			/// </summary>
			SERIF_FLAG_USER_ANNIVERSARY_2ND = 1024
		}

		List<HotokeMaster> hotokeList;

		private List<AlbumHotokeData> hotokeAlbumList;

		private List<AlbumEquipData> equipAlbumList;

		/// <summary>
		/// 初期化.
		/// </summary>
		public override void Initialize()
		{
			base.Initialize();
			hotokeListView.Initialize();
		}

		protected override void SelectIcon(AlbumHotokeData hotokeData)
		{
			// The detail view opens only once the fade-out has finished.
			Observable.FromCoroutine(() => SceneSystemManager.TransitionSceneFadeOut(0.1f))
								.Subscribe(_ =>
									hotokeListView.ShowDetailView(hotokeData, equipAlbumList));
		}

		/// <summary>
		/// 取得済み以外の仏を非表示で更新.
		/// </summary>
		/// <param name="list">List.</param>
		/// <param name="hotokeAlbumList">Hotoke album list.</param>
		/// <param name="emptyRemove">If set to <c>true</c> empty remove.</param>
		public override void UpdateHotokeIcon(
			List<HotokeMaster> list,
			List<AlbumHotokeData> hotokeAlbumList,
			bool emptyRemove)
		{
			base.UpdateHotokeIcon(list, hotokeAlbumList, emptyRemove);
		}

		/// <summary>
		/// 取得した仏のみリストに表示する.
		/// </summary>
		/// <param name="hotokeAlbumList">Hotoke album list.</param>
		/// <param name="equipAlbumList">Equip album list.</param>
		public void SetIcon(List<AlbumHotokeData> hotokeAlbumList, List<AlbumEquipData> equipAlbumList)
		{
			// The full hotoke master list is used. Passing false for emptyRemove keeps entries
			// that have not been obtained.
			hotokeList = MasterDataManager.Data.Hotoke;
			this.hotokeAlbumList = hotokeAlbumList;
			this.equipAlbumList = equipAlbumList;
			UpdateHotokeIcon(hotokeList, hotokeAlbumList, false);
		}

		/// <summary>
		/// 左側の一覧を更新.
		/// </summary>
		public override void UpdateList()
		{
			base.UpdateList();
		}
	}
}
