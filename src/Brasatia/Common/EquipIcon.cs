/*
 * Shows one equipment item as a UI icon: the item picture plus overlay marks for selection,
 * protection, equipped state, favourite, grey-out and a status caption, a rarity badge and frame,
 * and an optional special effect. Each Load overload loads the picture and resets the overlays,
 * one from owned equipment data and one from a master entry, and callers then switch single
 * overlays on through the setters. Rarity sprite names are built from the master record found by
 * equip_id in MasterDataManager together with the requested SIZE. Every master lookup uses First,
 * so an id with no master record throws InvalidOperationException.
 */
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Partner;
using CalbeTia;
using System.Linq;
using Brasatia.Common;

namespace Brasatia.Common
{
	/// <summary>
	/// 術理アイコンです。
	/// </summary>
	public class EquipIcon : EquipImage
	{
		[SerializeField] public EquipIconImage equipImage;
		[SerializeField] public Image selectedFrame;
		[SerializeField] public Image protectedMark;
		[SerializeField] public Image equippedMark;
		[SerializeField] public Image rarityImage;
		[SerializeField] public Image rarityFlame;
		[SerializeField] public GameObject grayout;
		[SerializeField] public GameObject statusText;
		/// <summary>
		/// Set only by Load(EquipData); SetStatus reads its EquipID and SerialID, so that overload
		/// must have run before SetStatus(true).
		/// </summary>
		public EquipData equipData { get; private set; }
        bool _useRarity = true;
        public bool useRarity { private get => _useRarity; set => _useRarity = value; }
        bool _useLevel;
        public bool useLevel { private get => _useLevel; set => _useLevel = value; }

        [SerializeField] public GameObject favoriteEquipIcon;
        [SerializeField] public Image levelImage;
        [SerializeField] public Text levelText;
        [SerializeField] public Transform effectHolder;

        /// <summary>
        /// Loads the picture for an owned item and hides every overlay, including the rarity badge
        /// and frame, which stay hidden until SimpleIconView or Load(EquipMaster) turns them on. It
        /// also assigns the selected-frame and favourite sprites and sizes the favourite icon to
        /// 39x30.
        /// </summary>
        public override void Load( EquipData equipData )
        {
			base.Load( equipData );

			this.equipData = equipData;
			equipImage.Id = equipData.EquipID;
			equipImage.isAwakeningImage = equipData.IsAwakeningImage;
			equipImage.Load();
			selectedFrame.gameObject.SetActive(false);
			protectedMark.gameObject.SetActive(false);
			equippedMark.gameObject.SetActive(false);
			rarityImage.gameObject.SetActive(false);
			rarityFlame.gameObject.SetActive(false);
			grayout.gameObject.SetActive(false);
			statusText.gameObject.SetActive(false);
			favoriteEquipIcon.SetActive(false);

			selectedFrame.SetSpriteByAsset(AssetbundleID.COMMON, "hotokeactive_frame");
			favoriteEquipIcon.GetComponent<Image>().SetSpriteByAsset(AssetbundleID.COMMON, "icon_lotus_big");
			favoriteEquipIcon.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(39, 30);
        }


		/// <summary>
		/// Shows the rarity badge and frame at size M straight away and hides the other overlays.
		/// The equipData property is not changed, so base.Load receives whatever the latest
		/// Load(EquipData) stored.
		/// </summary>
		public void Load( EquipMaster master )
		{
			equipImage.Id = master.equip_id;
			equipImage.isAwakeningImage = false; // 図鑑から表示する場合は絆ステータスは表示しない
			equipImage.Load();
			SetRarity( master, SIZE.M );
            rarityImage.gameObject.SetActive( true );
            rarityFlame.gameObject.SetActive( true );
            selectedFrame.gameObject.SetActive(false);
			protectedMark.gameObject.SetActive(false);
			equippedMark.gameObject.SetActive(false);
			grayout.gameObject.SetActive(false);
			statusText.gameObject.SetActive(false);
			favoriteEquipIcon.SetActive(false);
            base.Load(equipData);

        }

        /// <summary>
        /// Only turns the badge and frame on; their sprites must already be set by SetRarity,
        /// SetRarityIcon or SetRarityFrame.
        /// </summary>
        public void SimpleIconView()
		{
            rarityImage.gameObject.SetActive(true);
            rarityFlame.gameObject.SetActive(true);
        }

        public void SetRarityIcon(UserEquip equip, SIZE imageSize = SIZE.M)
		{
			// The badge is resized to 65x18 whatever size was asked for.
			var fileName = this.getIconAssetName(equip, imageSize);
			rarityImage.SetSpriteByAsset(AssetbundleID.COMMON, fileName);
            rarityImage.rectTransform.sizeDelta = new Vector2(65f, 18f);
        }

		public void SetRarityFrame(UserEquip equip, SIZE imageSize = SIZE.M)
		{
			var fileName = this.getFrameAssetName(equip, imageSize);
			rarityFlame.SetSpriteByAsset(AssetbundleID.COMMON, fileName);
		}

		/// <summary>
		/// レアリティ表示
		/// </summary>
		public void SetRarity(EquipMaster master, SIZE imageSize = SIZE.M)
		{
			// Badge and frame sprites come from the EquipMaster overloads of the name builders, so
			// awakening is not taken into account here.
			var fileName = this.getIconAssetName(master, imageSize);
			rarityImage.SetSpriteByAsset(AssetbundleID.COMMON, fileName);
			rarityImage.rectTransform.sizeDelta = new Vector2(65f, 18f);

			var frameFileName = this.getFrameAssetName(master, imageSize);
			rarityFlame.SetSpriteByAsset(AssetbundleID.COMMON, frameFileName);
		}

		/// <summary>
		/// Builds the badge sprite name for an owned item. For rarity 4 at size M it gives
		/// "rare_jintsu_4_M"; at any other size "rare_jintsu_4"; for rarity 99 "rare_jintsu_5"; for
		/// an awakened item of rarity 3 "rare_ex_3".
		/// </summary>
		private string getIconAssetName(UserEquip equip, SIZE size)
		{
			var stringFormat = "rare_jintsu_{0}_{1}";
			var otherData = new EquipData(equip);
			var currentData = MasterDataManager.Data.Equip
					.First(a => a.equip_id == equip.equip_id);
			var rarityText = currentData.rarity.ToString();
			var sizeText = size.ToString();

			// The checks run in this order so a later match replaces an earlier one: awakening
			// wins over rarity 99, which wins over the size rule. Unused format arguments are
			// ignored by string.Format.
			if (size != SIZE.M) { stringFormat = "rare_jintsu_{0}"; }
			if (currentData.rarity == 99) { stringFormat = "rare_jintsu_5"; }
			if (otherData.IsAwakening == 1) { stringFormat = "rare_ex_{0}"; }

			return string.Format(stringFormat, rarityText, sizeText);
		}

		/// <summary>
		/// Builds the badge sprite name from a master entry. For rarity 4 at size M it gives
		/// "rare_jintsu_4", at any other size "rare_jintsu_4_" followed by the SIZE name; rarity 99
		/// gives "rare_jintsu_5".
		/// </summary>
		private string getIconAssetName(EquipMaster equipMaster, SIZE size)
		{
			EquipMaster currentData = MasterDataManager.Data.Equip.First(a => a.equip_id == equipMaster.equip_id);
			int rarityVal = currentData.rarity;
			var sizeStr = size.ToString();
			var stringFormat = "rare_jintsu_{0}_{1}";

			if (size == SIZE.M) { stringFormat = "rare_jintsu_{0}"; }
			if (rarityVal == 99) { stringFormat = "rare_jintsu_5"; }

			return string.Format(stringFormat, rarityVal, sizeStr);

		}

		/// <summary>
		/// Rarity is capped at 5, so rarity 99 at size M gives "jintsu_rare5_frame_M" and rarity 3
		/// gives "jintsu_rare3_frame_M".
		/// </summary>
		private string getFrameAssetName(UserEquip equip, SIZE size)
		{
			var stringFormat = "jintsu_rare{0}_frame_{1}";

			EquipMaster currentData = MasterDataManager.Data.Equip.First(a => a.equip_id == equip.equip_id);
			var rarityVal = currentData.rarity > 5 ? 5 : currentData.rarity;
			return string.Format(stringFormat, rarityVal, size.ToString());
		}

		private string getFrameAssetName(EquipMaster equip, SIZE size)
		{
			var stringFormat = "jintsu_rare{0}_frame_{1}";
			EquipMaster currentData = MasterDataManager.Data.Equip.First(a => a.equip_id == equip.equip_id);
			var rarityVal = currentData.rarity > 5 ? 5 : currentData.rarity;
			return string.Format(stringFormat, rarityVal, size.ToString());
		}

        /// <summary>
        /// Returns early when the holder already has a child, so repeated calls add one effect at
        /// most. The effect's first child is resized to 30x30.
        /// </summary>
        public void SetSpecialEffect()
        {
            if (effectHolder.childCount > 0) { return; }
            GameObject obj = EventLimitedEffect.GetSpecialEffect (effectHolder);
            Vector2 sizeDelta = obj.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta;
            sizeDelta.x = 30;
            sizeDelta.y = 30;
            obj.transform.GetChild(0).GetComponent<RectTransform>().sizeDelta = sizeDelta;
        }

        /// <summary>
		/// 推術理表示
		/// </summary>
		public void SetEquipped(bool value)
        {
            equippedMark.gameObject.SetActive(value );
        }
        /// <summary>
        /// 選択中であるかを設定します
        /// </summary>
        public void Select(bool value)
        {
            if (selectedFrame != null)
            {
                selectedFrame.gameObject.SetActive(value);
            }
        }

        public void IsFavoriteEquip(bool value)
        {
            if (favoriteEquipIcon != null)
            {
                favoriteEquipIcon.SetActive(value);
            }
        }

        /// <summary>
        /// 売却不可・推し術理設定中を設定します
        /// </summary>
		public void SetStatus(bool val, int guess_serial_id = 0)
		{
            statusText.gameObject.SetActive(val);
            if (!val){ return; }

            EquipMaster currentData = MasterDataManager.Data.Equip.First(a => a.equip_id == equipData.EquipID);
            if (currentData.selling_exchange_point == 0 && currentData.selling_price == 0)
            {
                statusText.GetComponent<Text>().text = "売却不可";
            }

            // A guess_serial_id of 0 skips the match, so the default argument never sets the
            // favourite text.
            if (guess_serial_id != 0 && guess_serial_id == equipData.SerialID)
            {
                statusText.GetComponent<Text>().text = "推し\n設定中";
            }
        }

        /// <summary>
        /// Works on the first child of effectHolder. Hiding it also sets the Animator speed to 0 so
        /// the animation stays paused, and showing it sets the speed back to 1. Nothing happens if
        /// no effect was created.
        /// </summary>
        public void ShowSpecialEffect(bool isShow)
        {
            if (effectHolder.transform.childCount > 0)
            {
                var specialEffect = effectHolder.transform.GetChild(0).gameObject;
                specialEffect.SetActive(isShow);
                specialEffect.GetComponent<Animator>().speed = isShow ? 1 : 0;
            }
        }
    }
}
