using System.Collections.Generic;
using CalbeTia;
using Brasatia;
using Brasatia.Common;

/// <summary>
/// ゲーム全体の定数
/// Kept in the global namespace so every area reaches it as Consts.X.
/// </summary>
public static class Consts
{
    /// <summary>
    /// チュートリアル進捗（ビットフラグ）
    /// Each step is one bit of the user's tutorial value and the flag sent to /tutorial/...
    /// The values follow the order the tutorial advances in, as the requests send them.
    /// </summary>
    public enum TutorialProgress
    {
        PROFILE = 1 << 0,
        BATTLE_1 = 1 << 1,
        BATTLE_2 = 1 << 2,
        EVENT_1 = 1 << 3,
        CHARCTER_SELECT = 1 << 4,
        GACHA = 1 << 5,
        FORMATION = 1 << 6,
        EQUIP = 1 << 7,
        SEAT = 1 << 8,
        SALLY = 1 << 9,
        MANDALA = 1 << 10,
        EQUIP_FORGE = 1 << 11,
        PURIFY = 1 << 12,
        FURNITURE = 1 << 13,
        GARDEN_PARTY = 1 << 14,
        LINDEN = 1 << 15,
        SUMALLY = 1 << 16,
    }

    /// <summary>
    /// キャラクター（仏ID）
    /// </summary>
    public enum Character
    {
        TAISHAKUTEN = 35,
    }

    /// <summary>
    /// APIの個別ステータス
    /// </summary>
    public enum ApiStatus
    {
        API_STATUS_TARGET_NOT_FOUND_ERROR = 1006,
    }

    /// <summary>
    /// 現在のプラットフォーム
    /// </summary>
    public static PlatformType CurrentPlatformType
    {
        get { return PlatformInfo.CurrentPlatformType; }
    }

    /// <summary>
    /// 十三仏の仏ID
    /// </summary>
    public static readonly List<int> THIRTEEN_HOTOKE_IDS = new List<int> { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13 };

    /// <summary>
    /// タイトルで先にダウンロードしておくBGM
    /// </summary>
    public static readonly string[] LOAD_STANDBY_BGM = new string[]
    {
        AssetbundleID.BGM_HOME,
        AssetbundleID.BGM_COMMON,
        AssetbundleID.BGM_QUEST,
        AssetbundleID.BGM_BATTLE,
        AssetbundleID.BGM_GACHA,
        AssetbundleID.BGM_GARDEN,
        AssetbundleID.BGM_EVENT,
    };

    /// <summary>
    /// 報酬アイコンのアセットバンドル（RewardIconImageが読むもの）
    /// </summary>
    public static readonly string[] LOAD_STANDBY_REWARD_ICON = new string[]
    {
        AssetbundleID.HOTOKEICON,
        AssetbundleID.EQUIPICON,
        AssetbundleID.SEATICON,
        AssetbundleID.TITLEICON,
        AssetbundleID.GARDEN_FURNITURES,
    };

    /// <summary>
    /// 課金アイテムのAdjustイベントトークン（item_id - 1 で引く）
    /// </summary>
    public static readonly string[] DIA_TOKEN = new string[]
    {
        "YOUR_ADJUST_EVENT_TOKEN",
        "YOUR_ADJUST_EVENT_TOKEN",
        "YOUR_ADJUST_EVENT_TOKEN",
        "YOUR_ADJUST_EVENT_TOKEN",
        "YOUR_ADJUST_EVENT_TOKEN",
        "YOUR_ADJUST_EVENT_TOKEN",
        "YOUR_ADJUST_EVENT_TOKEN",
        "YOUR_ADJUST_EVENT_TOKEN",
    };

    /// <summary>
    /// Prefix of an item sprite in the Common atlas, "&lt;prefix&gt;_&lt;id&gt;": the entity
    /// type's name in lower case, e.g. 2 (BILL) gives "bill" and CONSUMABLE "consumable".
    /// </summary>
    public static string GameEntityTypeToIconNamePrefix(int type)
    {
        return ((GameEntityID)type).ToString().ToLower();
    }

    /// <summary>
    /// 五十音順の並び替え用テーブル
    /// </summary>
    public static class NamePhoneticTable
    {
        const string Table =
            "ぁあぃいぅうゔぇえぉおかがきぎくぐけげこごさざしじすずせぜそぞただちぢっつづてでとど" +
            "なにぬねのはばぱひびぴふぶぷへべぺほぼぽまみむめもゃやゅゆょよらりるれろゎわゐゑをん";

        /// <summary>
        /// Position of the name's first character in the table; katakana counts as the same
        /// hiragana. Anything else (kanji, latin, empty) sorts after every kana.
        /// </summary>
        public static int FirstIndexOfJapanese(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return Table.Length;
            }
            var c = value[0];
            if (c >= 'ァ' && c <= 'ヶ')
            {
                c = (char)(c - ('ァ' - 'ぁ'));
            }
            var index = Table.IndexOf(c);
            return index < 0 ? Table.Length : index;
        }
    }
}
