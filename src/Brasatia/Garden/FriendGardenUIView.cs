/*
 * Exposes the buttons, texts and icon widgets of the screen shown while visiting another user's
 * garden; its lifecycle overrides do nothing and attach no listeners. SetHotokeIcon looks up the
 * master record matching the user's partner_id and loads it into the icon.
 */
using System.Collections;
using System.Linq;

using CalbeTia.MVC;

using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.Common;

using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
	/// <summary>
	/// ほかのユーザーの箱庭を操作するためのviewクラス
	/// </summary>
	public class FriendGardenUIView : ViewBase
	{
		public Button backFromVisitButton;
		public Button friendListButton;
		public Button hideMenuButton;
		public Button praiseButton;    // 褒めるボタン
		public Button randomVisitButton;   // ランダム訪問ボタン
		public Button detailButton;    // 詳細ボタン
		public Button RequestButton;   // 申請ボタン

		public HotokeIcon hotokeIcon;
		public HotokeIconImage hotokeImage;

		public Text nameText;
		public Text levelText;

		protected override IEnumerator Initialize()
		{
			yield return null;
		}

		/// <summary>
		/// UIのローカライズを行う
		/// </summary>
		/// <returns></returns>
		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release() { }

		public void SetHotokeIcon(OtherUser otherUser)
		{
			// FirstOrDefault returns null when no record's hotoke_id equals partner_id, and that
			// null is passed to Load.
			HotokeMaster hotokeData = MasterDataManager.Data.Hotoke.FirstOrDefault(each => each.hotoke_id == otherUser.partner_id);
			hotokeIcon.Load(hotokeData, false);
		}
	}
}
