using System.Collections;
using CalbeTia;

namespace Brasatia.Formation
{
    /// <summary>
    /// 法術装着時ボイス。装着した法術が本人のものか、編成メンバーのものか、それ以外かでボイスを選ぶ
    /// </summary>
    public class SetEquipVoiceData
    {
        public enum EquipVoiceType
        {
            ORIGINAL,           // 本人の法術
            ORIGINAL_TARGET,    // 編成メンバーの法術
            OTHER,              // それ以外
        }

        public int hotoke_id { get; private set; }
        public bool isOriginal { get; private set; }
        public bool isOriginalTarget { get; private set; }

        private int jintsuHotokeId;
        private HotokeData.EquipSlotID slotID;

        public SetEquipVoiceData(int hotoke_id)
        {
            this.hotoke_id = hotoke_id;
        }

        /// <summary>
        /// Remembers whose jintsu the equipped item is, and whether it is this hotoke's own.
        /// </summary>
        public void SetIsOriginal(EquipData equip)
        {
            jintsuHotokeId = equip.JintsuHotokeID;
            isOriginal = jintsuHotokeId == hotoke_id;
        }

        /// <summary>
        /// Call after SetIsOriginal: true when the item is the given party member's jintsu.
        /// </summary>
        public void SetIsOriginalTarget(int target_hotoke_id)
        {
            isOriginalTarget = jintsuHotokeId == target_hotoke_id;
        }

        /// <summary>
        /// Own jintsu wins over a party member's; the slot picks the matched variant.
        /// </summary>
        public EquipVoiceType GetOrgnizeType(HotokeData.EquipSlotID slotID)
        {
            this.slotID = slotID;
            if (isOriginal) return EquipVoiceType.ORIGINAL;
            if (isOriginalTarget) return EquipVoiceType.ORIGINAL_TARGET;
            return EquipVoiceType.OTHER;
        }

        /// <summary>
        /// Own jintsu in slot 1 uses the first matched voice, in other slots the second.
        /// </summary>
        public VoiceId GetVoiceData(int type)
        {
            switch ((EquipVoiceType)type)
            {
                case EquipVoiceType.ORIGINAL:
                    return slotID == HotokeData.EquipSlotID.slotID_1 ? VoiceId.ID_02001_FORMATION_EQUIP_JINTSU_MATCHED : VoiceId.ID_02002_FORMATION_EQUIP_JINTSU_MATCHED;
                case EquipVoiceType.ORIGINAL_TARGET:
                    return VoiceId.ID_02101_FORMATION_EQUIP_JINTSU_RELATED;
                default:
                    return VoiceId.ID_02201_FORMATION_EQUIP_JINTSU;
            }
        }

        public SoundID GetSoundID(VoiceId voiceId)
        {
            return SoundConfigure.GetCommonVoiceId(hotoke_id, voiceId);
        }

        /// <summary>
        /// Coroutine: loads the character's sound bundle, stops the running voice and plays.
        /// </summary>
        public IEnumerator PlayVoice(SoundID soundID)
        {
            yield return AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.CHARACTER_SOUNDS(hotoke_id) });
            CalbeTia.Sound.SoundManager.Stop(CalbeTia.Sound.SoundType.VOICE);
            CalbeTia.Sound.SoundManager.Play(soundID);
        }
    }
}
