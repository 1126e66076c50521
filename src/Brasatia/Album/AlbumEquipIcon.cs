/*
 * Equipment icon for the album grid. Load replaces the base class's async loader. It stores the
 * master record, hides every overlay, sets the sprite from the equip icon bundle only when
 * statusView is true, and toggles between the status and empty objects. The rarity helpers build
 * sprite names in the common bundle from rarity and size.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using Brasatia.Common.Master;
using Brasatia.Partner;

namespace Brasatia.Album
{
    public class AlbumEquipIcon : AlbumEquipImage
    {
        public Image selectedFrame;
        public Image protectedMark;
        public Image equippedMark;
        public Image rarityImage;
        public Image rarityFlame;
        public GameObject grayout;
        public GameObject statusText;
        public GameObject StatusObj;
        public GameObject EmptyObj;
        public Image equipImage;
        bool _useRarity = true;
        /// <summary>
        /// Settable from outside, but readable only inside this class.
        /// </summary>
        public bool useRarity { private get { return _useRarity; } set { _useRarity = value; } }
        bool _useLevel;
        public bool useLevel { private get { return _useLevel; } set { _useLevel = value; } }

        public GameObject favoriteEquipIcon;
        public Text levelText;

        /// <summary>
        /// Distinct from the base class's EquipData, which stays unset here because base.Load isn't
        /// called.
        /// </summary>
        public EquipMaster equipData { get; private set; }

        public override void Load(EquipMaster equipData, bool isAwaked, bool statusView = true)
        {
            this.equipData = equipData;
            gameObject.SetActive(true);
            selectedFrame.gameObject.SetActive(false);
            protectedMark.gameObject.SetActive(false);
            equippedMark.gameObject.SetActive(false);
            rarityImage.gameObject.SetActive(false);
            rarityFlame.gameObject.SetActive(false);
            grayout.gameObject.SetActive(false);
            statusText.gameObject.SetActive(false);

            if (statusView)
            {
                // The image id is padded to five digits, e.g. 42 becomes "00042".
                int image_id = Brasatia.EquipData.GetEquipImageId(equipData.equip_id, isAwaked);

                equipImage.SetSpriteByAsset(AssetbundleID.EQUIPICON, $"{image_id:D5}");
            }

            StatusObj.SetActive(statusView);
            EmptyObj.SetActive(!statusView);
        }

        public void SetRarityIcon(EquipMaster equip,SIZE imageSize = SIZE.M, bool isBlank = true)
        {
            var iconAssetName = getIconAssetName(equip, imageSize);
            rarityImage.SetSpriteByAsset(AssetbundleID.COMMON, iconAssetName, "Common");
        }

        public void SetRarityFrame(EquipMaster equip,SIZE imageSize = SIZE.M)
        {
            var iconAssetName = getFrameAssetName(equip, imageSize);
            rarityFlame.SetSpriteByAsset(AssetbundleID.COMMON, iconAssetName, "Common");
        }

        /// <summary>
        /// Rarity 3 with SIZE.M gives "rare_jintsu_3_M"; any other size drops the suffix, giving
        /// "rare_jintsu_3". Rarity 99 uses 5.
        /// </summary>
        string getIconAssetName(EquipMaster equipMaster,SIZE size)
        {
            var format = "rare_jintsu_{0}_{1}";
            var star =  equipMaster.rarity.ToString();
            var sizeString = size.ToString();

            if (size != SIZE.M)
            {
                format = "rare_jintsu_{0}";
            }

            if (equipMaster.rarity == 99) star = "5";
            return string.Format(format, star, sizeString);
        }

        /// <summary>
        /// Rarities above 5 clamp to 5, e.g. 7 with SIZE.M gives "jintsu_rare5_frame_M".
        /// </summary>
        string getFrameAssetName(EquipMaster equip, SIZE size)
        {
            var format = "jintsu_rare{0}_frame_{1}";
            var rare = equip.rarity;

            //SSRはフレームが無いので一時的にSRにする
            if (rare > 5) rare = 5;

            return string.Format(format, rare, size.ToString());

        }

        public void Select(bool value)
        {
            selectedFrame.gameObject.SetActive(value);
        }
    }
}
