/*
 * Fills a popup describing another user from an OtherUser: portrait, name, level, last login text,
 * introduction, two title banners and an equipment icon. The change button flips the portrait and
 * the equipment image so one replaces the other. An equipment id above 10000 is reduced by 10000
 * only to find its master record; the sprite helpers get the full id. Icons tied to a hotoke are
 * scaled to 0.34 of the sprite's size.
 */
using System.Linq;

using CalbeTia;

using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Friend;
using Brasatia.Helper;
using Brasatia.Protocol.DataFormat.Common;

using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
	public class OtherUserDetailPopup : MonoBehaviour
	{
		[SerializeField]
		private Image _charaImage = default(Image);

		[SerializeField]
		private Image _equipmentImage = default(Image);

		[SerializeField]
		private Image _iconImage = default(Image);

		[SerializeField]
		private Image _iconFrame = default(Image);

		[SerializeField]
		private Image _iconBackground = default(Image);

		[SerializeField]
		private Text _nameText = default(Text);

		[SerializeField]
		private Text _levelText = default(Text);

		[SerializeField]
		private Text _lastLoginText = default(Text);

		[SerializeField]
		private Text _commentText = default(Text);

		[SerializeField]
		private FriendTitlebunner _mainBunner = default(FriendTitlebunner);

		[SerializeField]
		private FriendTitlebunner _subBunner = default(FriendTitlebunner);

		public Button circleCloseButton;

		[SerializeField]
		private Button _changeButton = default(Button);

		public Button _gardenButton;

		[SerializeField]
		private HorizontalLayoutGroup _buttonGroup = default(HorizontalLayoutGroup);

		public Button roundedCornersCloseButton;

		public Button _rejectButton;

		public Button _approvalButton;

		public Button _requestCancelButton;

		public Button requestButton;

		public Button friendRequestButton;

		/// <summary>
		/// 詳細画面を初期化する
		/// </summary>
		/// <param name="otherUser"></param>
		public void Initialize(OtherUser otherUser)
		{
			//仏像画像
			_charaImage.sprite = AssetBundleManager.LoadAsset<Sprite>(AssetbundleID.CHARACTER_COMMON(otherUser.partner_id), "portrait_large");
			//名前
			_nameText.text = otherUser.name;
			//レベル
			_levelText.text = otherUser.level.ToString();
			//最終ログイン時間
			_lastLoginText.text = User.GetLastLoginTimeText(otherUser.last_login_at);
			//挨拶
			_commentText.text = otherUser.introduction;

			_mainBunner.titleId = otherUser.title_id1;
			_subBunner.titleId = otherUser.title_id2;

			// A second Initialize on the same instance adds OnClickChange again, and two flips per
			// click cancel out.
			_changeButton.SetPlaySE(SeId.ID_00003_SELECT);
			//	装備画像のオブジェクトオン
			_changeButton.onClick.AddListener(OnClickChange);

			//設定された装備の画像
			SetIconImage(otherUser.favorite_equip_id);
		}

		/// <summary>
		/// 画像取り替えボタン（仏像装備アイコン画像）
		/// </summary>
		private void OnClickChange()
		{
			// Each object's state is flipped separately, so they alternate only if exactly one of
			// them starts active.
			bool isActive = _charaImage.gameObject.activeSelf;
			bool isActiveEquipment = _equipmentImage.gameObject.activeSelf;
			_charaImage.gameObject.SetActive(!isActive);
			_equipmentImage.gameObject.SetActive(!isActiveEquipment);
		}

		/// <summary>
		/// 仏具アイコンに大仏情報を合成した画像を取得する
		/// </summary>
		/// <param name="equipId"></param>
		/// <returns></returns>
		private Sprite GetIconImage(int equipId)
		{
			if (equipId == 0)
			{
				return null;
			}

			int id = equipId;
			if (id > 10000)
			{
				id -= 10000;
			}

			// First throws if no record matches.
			EquipMaster equipMaster = MasterDataManager.Data.Equip.First((EquipMaster a) => a.equip_id == id);
			if (equipMaster.hotoke_id > 0)
			{
				return Jintsu.GetJintsuStillOrIconOrigin(equipMaster.hotoke_id, equipId, (EquipRarity)equipMaster.rarity);
			}
			else
			{
				return Jintsu.GetIconSprite(equipId, Brasatia.Helper.Icon.IconSize.L);
			}
		}

		/// <summary>
		/// 仏具アイコンを指定する
		/// </summary>
		/// <param name="equipId"></param>
		private void SetIconImage(int equipId)
		{
			// Zero means no equipment: the sprite is cleared and the size is left unchanged.
			if (equipId == 0)
			{
				_iconImage.sprite = null;
			}
			else
			{
				// For example, 10025 looks up equip_id 25 while 10025 is still passed to Jintsu;
				// 10000 itself is not reduced.
				int id = equipId;
				if (id > 10000)
				{
					id -= 10000;
				}

				// First throws when no record has this equip_id.
				EquipMaster master = MasterDataManager.Data.Equip.First((EquipMaster a) => a.equip_id == id);
				if (master.hotoke_id > 0)
				{
					_iconImage.sprite = Jintsu.GetJintsuStillOrIconOrigin(master.hotoke_id, equipId, (EquipRarity)master.rarity);
					// The background is shown only for rarity 3 or lower, and the frame for every
					// hotoke equipment; neither is hidden here, so otherwise they keep their
					// prefab state.
					if (master.rarity <= 3)
					{
						_iconBackground.gameObject.SetActive(true);
					}
					_iconFrame.gameObject.SetActive(true);
				}
				else
				{
					_iconImage.sprite = Jintsu.GetIconSprite(equipId, Brasatia.Helper.Icon.IconSize.L);
				}

				// This reads the sprite's rect, so the sprite assigned above must not be null.
				_iconImage.rectTransform.sizeDelta = GetSizeDelta(master.hotoke_id, _iconImage.sprite.rect.width, _iconImage.sprite.rect.height);
			}
		}

		private Vector2 GetSizeDelta(int hotoke_id, float width, float height)
		{
			// For example, a 200×300 hotoke sprite gives 68×102; other sprites keep their size.
			// Fractions are dropped by the int casts.
			float size = 1f;
			if (hotoke_id > 0)
			{
				size = 0.34f;
			}

			return new Vector2(
				(int)(width * size),
				(int)(height * size)
				);
		}
	}
}
