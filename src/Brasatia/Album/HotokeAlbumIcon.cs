/*
 * Fills one hotoke album list icon from a master record, or shows it as an empty slot. Load shows
 * the portrait, name and id only when statusView is true. Clear drops the record and hides the
 * icon.
 */
using CalbeTia;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
	/// <summary>
	/// 仏アルバム上部のアイコン表示スクリプト.
	/// </summary>
	public class HotokeAlbumIcon : MonoBehaviour
	{
		[SerializeField]
		private Text Name;

		[SerializeField]
		private Text Id;
		[SerializeField]
		private Image CharaImage;

		[SerializeField]
		private GameObject StatusObj;

		[SerializeField]
		private GameObject EmptyObj;

		public HotokeMaster hotokeData;

		public Button button;

		/// <summary>
		/// 初期化処理.
		/// </summary>
		/// <param name="master">Master.</param>
		public void Load(HotokeMaster master, bool statusView = true)
		{
			hotokeData = master;
			gameObject.SetActive(true);
			// When statusView is false, the portrait and texts are left unchanged, and only the
			// empty placeholder is shown.
			if (statusView)
			{
				CharaImage.SetSpriteByAsset(AssetbundleID.CHARACTER_COMMON(master.hotoke_id), "portrait_small", null, false, true);
				CharaImage.transform.localScale = Vector3.one * 0.82f;
				Name.text = master.name;
				// D3 pads the id to three digits, so 7 shows as "007".
				Id.text = string.Format("{0:D3}", master.hotoke_id);
			}
			StatusObj.SetActive(statusView);
			EmptyObj.SetActive(!statusView);
		}

		/// <summary>
		///	情報クリア.
		/// </summary>
		public void Clear()
		{
			hotokeData = null;
			gameObject.SetActive(false);
		}
	}
}
