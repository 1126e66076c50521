/*
 * Maps what an ADV script gives (character ids, still ids, voice numbers, stand position codes,
 * portrait sizes) to asset bundle ids, asset names, sound ids and coordinates for the novel
 * engine. Bundle lookups pass straight to AssetbundleID, text speed comes from the player's
 * options, and voices go through SoundConfigure, which registers a sound define the first time an
 * id is asked for.
 */
using Brasatia.Option;
using CalbeTia.Sound;

namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// ノベルエンジン(ADV)のアセット・表示設定
    /// </summary>
    public static class NovelEngineConfigure
    {
        /// <summary>ADV共通アセット</summary>
        public const string ADV_BUNDLE_ID_ADV = AssetbundleID.ADV;

        /// <summary>Live2Dの表情を切り替えるAnimatorのパラメータ (ゲーム内のキャラクターと共通)</summary>
        public const string ADV_LIVE2D_PARAMETER = "faceMode";

        /// <summary>リップシンク用のAudioSourceを持つオブジェクト名</summary>
        public const string ADV_LIPSYNC_OBJ_NAME = "adv_lipsync";

        /// <summary>立ち位置コード -2 ～ 2 のX座標</summary>
        public static readonly float[] ADV_BUNDLE_CHARACTER_POSX = { -320f, -160f, 0f, 160f, 320f };

        /// <summary>文字送りの速さ (オプションの設定)</summary>
        public static int ADV_TEXT_SPEED
        {
            // Read on every access, so a change in the options applies at the next read.
            get { return OptionPrefs.textSpeed.speedValue; }
        }

        /// <summary>立ち絵サイズ 1 ～ 4 のY座標</summary>
        public static float ADV_BUNDLE_PORTRAIT_POSY(int size)
        {
            return 0f;
        }

        public static string ADV_BUNDLE_ID_CHARACTER_SOUNDS(int characterId)
        {
            return AssetbundleID.CHARACTER_ADVSOUNDS(characterId);
        }

        public static string ADV_BUNDLE_ID_CHARACTER_BATTLE(int characterId)
        {
            return AssetbundleID.CHARACTER_BATTLE(characterId);
        }

        public static string ADV_BUNDLE_ID_STEEL(string steelId)
        {
            return AssetbundleID.STILL(steelId);
        }

        /// <summary>スチル画像名 例) 00035_001</summary>
        public static string ADV_STEEL_ASSET_NAME(int characterId, string steelId)
        {
            // D5 pads the character id with zeros to at least five digits but never shortens it,
            // so 123456 keeps all six digits.
            return string.Format("{0:D5}_{1}", characterId, steelId);
        }

        public static string ADV_BUNDLE_IN_CHARACTER_LIVE2D(int characterId)
        {
            return AssetbundleID.CHARACTER_LIVE2D(characterId);
        }

        /// <summary>別モデル ("id_n") のLive2D</summary>
        public static string ADV_BUNDLE_IN_CHARACTER_LIVE2D2(int characterId)
        {
            return AssetbundleID.CHARACTER_1_LIVE2D(characterId);
        }

        /// <summary>吹き出しのボイス</summary>
        public static SoundID ADV_VOICE_ID(int characterId, int voiceNo)
        {
            // GetCommonVoiceId gives CHARACTER_VOICE_COMMON + characterId * 10000 + voiceNo, so
            // character 35 with voice 301 is the base + 350301; voiceNo must stay below 10000 to
            // remain in that character's range.
            return SoundConfigure.GetCommonVoiceId(characterId, (VoiceId)voiceNo);
        }
    }
}
