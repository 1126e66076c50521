/*
 * Holds what the gacha effect needs for one draw result. The constructor reads object_type, then
 * looks up the hotoke or equip master to fill the ids, rarity and master row. The sprites, lines
 * and voices start empty; the controller's LoadEffectParts fills them once the assets are
 * downloaded.
 */
using CalbeTia;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Gacha;
using UnityEngine;

namespace Brasatia.GachaEffect
{
    /// <summary>
    /// ガチャ結果1件分の演出データ
    /// </summary>
    public class GachaEffectData
    {
        public int hotokeId;
        public int equipId;
        public ObjectType objectType;
        public int rarity;
        public int count;
        public bool isNew;

        // 神通のみ
        public UserEquip userEquip;
        public EquipData equip;
        // HotokeMaster か EquipMaster
        public object master;

        // 演出素材（アセットのダウンロード後に入れる）
        public Sprite resultSprite;
        public Sprite hotokeTypeSprite;
        public Sprite namePlate;
        public string serif;
        public SoundID serifVo;
        public int cutinCharaId_1;
        public int cutinCharaId_2;
        public Sprite cutinChara_1;
        public Sprite cutinChara_2;
        public SoundID cutinCharaVoice_1;
        public SoundID cutinCharaVoice_2;
        public Sprite introductionNameSprite;
        public string introductionText;

        /// <summary>
        /// 神通は装備できる仏の ID を hotokeId に入れる
        /// </summary>
        public GachaEffectData(ResponseGachaPlayResult result)
        {
            // An object type other than these two leaves both ids and the rarity at 0, and master
            // null.
            objectType = (ObjectType)result.object_type;
            // Any nonzero is_new counts as new.
            isNew = result.is_new != 0;

            if (objectType == ObjectType.CHARACTER)
            {
                hotokeId = result.object_id;
                var hotoke = MasterDataManager.Data.Hotoke.Find(a => a.hotoke_id == hotokeId);
                master = hotoke;
                // A hotoke missing from the master leaves master null and rarity 0.
                rarity = hotoke == null ? 0 : hotoke.rarity;
            }
            else if (objectType == ObjectType.EQUIPMENT)
            {
                equipId = result.object_id;
                var equipMaster = MasterDataManager.Data.Equip.Find(a => a.equip_id == equipId);
                master = equipMaster;
                // For an equip, hotokeId is the hotoke_id from the equip's master row; it stays 0
                // if the equip is not found.
                hotokeId = equipMaster == null ? 0 : equipMaster.hotoke_id;
                rarity = equipMaster == null ? 0 : equipMaster.rarity;
            }
        }
    }
}
