/*
 * Numbers character voice clips by situation. Each value is a situation block times 100 plus a
 * variant index counted from 01. For example, ID_03202_BATTLE_ATTACK is block 32, variant 2, so
 * its value is 3202, and the same digits appear in every member name. Blocks 26, 75 and 80 are
 * absent here and are covered by VoiceAdvId, so neither enum repeats a value. A new variant takes
 * the next index in its block, and a new situation takes an unused block.
 */
namespace CalbeTia
{
    /// <summary>
    /// ボイスファイルID voice_ID.xlsxから生成
    /// 
    /// 虚無僧ボイスは除く
    /// ADVで使用するボイス（クエスト開始時）は除く
    /// </summary>
    public enum VoiceId
    {
        // 起動時ボイス
        ID_00101_BOOT = 101,
        /// <summary>
        /// Grouped under the boot heading, but its value places it in block 2, not as a second boot
        /// variant.
        /// </summary>
        ID_00201_LOADING = 201,

        // タイトル表示時ボイス
        ID_00301_TITLE = 301,

        // ホーム表示時ボイス
        ID_00401_HOME = 401,
        /// <summary>
        /// Home has three variants, 401 to 403, so a fourth would be 404 under the same pattern.
        /// </summary>
        ID_00402_HOME = 402,
        ID_00403_HOME = 403,

        // ホーム操作エラー時ボイス
        ID_00501_HOME_DAMAGED = 501,
        ID_00502_HOME_DAMAGED = 502,

        // ホーム瀕死時ボイス
        ID_00601_HOME_DEADLY = 601,
        ID_00602_HOME_DEADLY = 602,

        // ホーム放置時ボイス
        ID_00701_HOME_IDLE = 701,

        // ログイン再開時ボイス
        ID_00801_LOGIN_LONGTIME = 801,

        // スキンシップ時ボイス
        ID_00901_PARTNER = 901,

        // ミッション表示時ボイス
        ID_01001_MISSION = 1001,

        // プロフィール表示時ボイス
        ID_01101_PROFILE = 1101,

        // 編成画面 編成待機時ボイス
        ID_01201_FORMATION_IDLE = 1201,

        // 編成画面 編成変更可能時ボイス
        ID_01301_FORMATION = 1301,

        // 編成選択時ボイス
        ID_01401_FORMATION_SELECT = 1401,

        // 編成画面 リーダー変更時ボイス
        ID_01501_FORMATION_SET_LEADER = 1501,

        // 編成画面 メンバー変更時ボイス
        ID_01601_FORMATION_SET_MEMBER = 1601,

        // 編成画面 メンバー特殊編成時ボイス
        ID_01701_FORMATION_SET_MEMBER_SPECIAL = 1701,

        // 編成画面 リーダー特殊編成時ボイス
        ID_01801_FORMATION_SET_LEADER_SPECIAL = 1801,

        // 編成画面 メンバーペア時ボイス
        ID_01901_FORMATION_SET_MEMBER_PAIR = 1901,

        // 編成画面 法術装着時ボイス
        ID_02001_FORMATION_EQUIP_JINTSU_MATCHED = 2001,
        /// <summary>
        /// Block 20 holds two variants, 2001 and 2002, sharing the JINTSU_MATCHED suffix.
        /// </summary>
        ID_02002_FORMATION_EQUIP_JINTSU_MATCHED = 2002,

        // 編成画面 法術装着時ボイス(ペアセリフ)
        ID_02101_FORMATION_EQUIP_JINTSU_RELATED = 2101,

        // 編成画面 法術装着時ボイス(メンバー)
        ID_02201_FORMATION_EQUIP_JINTSU = 2201,

        // 編成画面 人座装着時ボイス
        ID_02301_FORMATION_EQUIP_JINZA = 2301,

        // 編成画面 役割ボイス(リーダー)
        ID_02401_FORMATION_EQUIP_JINZA_SPECIAL = 2401,

        // 編成画面 役割ボイス(リーダー)
        ID_02501_FORMATION_EQUIP_JINTSU_SPECIAL = 2501,

        // クエスト選択時ボイス
        ID_02701_QUEST_SELECT = 2701,

        // クエスト探索時アイテムゲットボイス
        ID_02801_QUEST_GET_ITEM = 2801,

        // クエストボス演出ボイス
        ID_02901_QUEST_BOSS = 2901,

        // クエストミッション達成時ボイス
        ID_03001_QUEST_MVH = 3001,

        // リーダー選出ボイス
        ID_03101_BATTLE_LEADER = 3101,

        // 戦闘ボイス（通常攻撃）
        ID_03201_BATTLE_ATTACK = 3201,
        /// <summary>
        /// Normal attack has two variants, 3201 and 3202; critical attack starts its own block at
        /// 3301.
        /// </summary>
        ID_03202_BATTLE_ATTACK = 3202,

        // 戦闘ボイス（クリティカル攻撃）
        ID_03301_BATTLE_ATTACK_CRITICAL = 3301,

        // 戦闘ボイス（攻撃ミス）
        ID_03401_BATTLE_ATTACK_MISS = 3401,

        // 戦闘ボイス（3ターン以上連続攻撃）
        ID_03501_BATTLE_ATTACK_COMBINATION = 3501,

        // 戦闘ボイス（ペア特殊編成 法術/人座発動）
        ID_03601_BATTLE_ATTACK_COMBINATION_PAIR_SPECIAL = 3601,
        /// <summary>
        /// Pair-special attacks hold three variants, 3601 through 3603.
        /// </summary>
        ID_03602_BATTLE_ATTACK_COMBINATION_PAIR_SPECIAL = 3602,
        ID_03603_BATTLE_ATTACK_COMBINATION_PAIR_SPECIAL = 3603,

        // 戦闘ボイス（3人特殊編成 法術/人座発動）
        ID_03701_BATTLE_ATTACK_COMBINATION_TRIO_SPECIAL = 3701,

        // 戦闘ボイス（ターン開始時に法術/人座発動(キャラ指定)）
        ID_03801_BATTLE_ATTACK_JINTSU = 3801,
        /// <summary>
        /// Block 38 holds three variants, 3801 through 3803.
        /// </summary>
        ID_03802_BATTLE_ATTACK_JINTSU = 3802,
        ID_03803_BATTLE_ATTACK_JINTSU = 3803,

        // 戦闘ボイス（ダメージ攻撃され時ボイス）
        ID_03901_BATTLE_DAMAGED = 3901,

        // 戦闘ボイス（ダメージ攻撃され・エフェクト付き）
        ID_04001_BATTLE_DAMAGED_EFFECT = 4001,

        // 戦闘ボイス（ダメージ攻撃され・瀕死時）
        ID_04101_BATTLE_DAMAGED_DEADLY = 4101,

        // 水樽放置時ボイス
        ID_04201_GARDEN_IDLE = 4201,

        // 特殊発動
        ID_04301_GARDEN_IDLE_SPECIAL = 4301,

        // 水樽入浴開始時ボイス
        ID_04401_GARDEN_BATH_IN = 4401,

        // 水樽入浴終了時ボイス
        ID_04501_GARDEN_BATH_OUT = 4501,

        // 聖域ボイス(料理）
        ID_04601_DUTY_COOK = 4601,

        // 聖域ボイス(お花に水やり）
        ID_04701_DUTY_FARM = 4701,

        // 聖域ボイス(お掃除）
        ID_04801_DUTY_CLEAN = 4801,

        // 聖域ボイス(勤しみ開始）
        ID_04901_DUTY_START = 4901,

        // 聖域ボイス(料理開始）
        ID_05001_DUTY_START_COOK = 5001,

        // 聖域ボイス(料理終了)
        ID_05101_DUTY_END_COOK = 5101,

        // 聖域ボイス(水やり開始)
        ID_05201_DUTY_START_FARM = 5201,

        // 聖域ボイス(水やり終了)
        ID_05301_DUTY_END_FARM = 5301,

        // 聖域ボイス(お掃除開始)
        ID_05401_DUTY_START_CLEAN = 5401,

        // 聖域ボイス(お掃除終了)
        ID_05501_DUTY_END_CLEAN = 5501,

        // 聖域ボイス(特殊開始)
        ID_05601_DUTY_START_SPECIAL1 = 5601,
        /// <summary>
        /// Blocks 56 and 57 sit under identical headings, each with three variants; only the
        /// SPECIAL1 and SPECIAL2 suffixes and the block numbers separate them.
        /// </summary>
        ID_05602_DUTY_START_SPECIAL1 = 5602,
        ID_05603_DUTY_START_SPECIAL1 = 5603,

        // 聖域ボイス(特殊開始)
        ID_05701_DUTY_START_SPECIAL2 = 5701,
        /// <summary>
        /// Block 57 mirrors block 56: three variants, 5701 through 5703.
        /// </summary>
        ID_05702_DUTY_START_SPECIAL2 = 5702,
        ID_05703_DUTY_START_SPECIAL2 = 5703,

        // 聖域ボイス(特殊終了)
        ID_05801_DUTY_END_SPECIAL = 5801,
        /// <summary>
        /// Block 58 closes the special group with three variants, 5801 to 5803.
        /// </summary>
        ID_05802_DUTY_END_SPECIAL = 5802,
        ID_05803_DUTY_END_SPECIAL = 5803,

        // マンダラン結果画面ボイス
        ID_05901_MANDARA = 5901,

        // マンダラアクセスボイス
        ID_06001_MANDARA_ACCESS = 6001,

        // マンダラン攻撃術ボイス
        ID_06101_MANDARA_ATTACK = 6101,

        // マンダラン守備術ボイス
        ID_06201_MANDARA_DEFENCE = 6201,

        // マンダラン徳術ボイス
        ID_06301_MANDARA_VIRTUE = 6301,

        // マンダランイベントボイス
        ID_06401_MANDARA_EVENT = 6401,

        // マンダランさとりボイス
        ID_06501_MANDARA_SATORI = 6501,

        // マンダランCOMプリートボイス
        ID_06601_MANDARA_COMPLETE = 6601,

        // 法術強化レポートボイス
        ID_06701_JINTSU_POWERUP = 6701,

        // 法術ダイジェストボイス
        ID_06801_JINTSU_AWAKEN = 6801,

        // リスト時ボイス
        ID_06901_LIST = 6901,

        // リスト時ボイス
        ID_07001_LIST_DETAIL = 7001,

        // 回復ミニゲームボイス
        ID_07101_HEALED = 7101,

        // ガチャ抽選ボイス
        ID_07201_GACHA = 7201,

        // ガチャ抽選(新法術入手時)ボイス
        ID_07301_GACHA_NEW = 7301,

        // 甲子1号ボイス
        ID_07401_ARCHIVE = 7401,

        // 特殊ボイス(2020年ログイン時)
        ID_07601_OTHER_YEAR = 7601,
        /// <summary>
        /// Block 76 holds two variants; block 75 is not used here because VoiceAdvId takes 7501 to
        /// 7528.
        /// </summary>
        ID_07602_OTHER_YEAR = 7602,

        // 特殊ボイス(YYYY年●月●日から登録日まで[XX]年ログイン時)
        ID_07701_OTHER_USER_YEAR = 7701,
        /// <summary>
        /// Block 77 holds two variants, 7701 and 7702.
        /// </summary>
        ID_07702_OTHER_USER_YEAR = 7702,

        // 誕生日ボイス
        ID_07801_OTHER_USER_BIRTHDAY = 7801,

        //特殊ボイス(登録日とW誕生日チェック)
        ID_07901_OTHER_NEW_YEAR = 7901,

        //特殊ボイス(ガチャ初回ログイン時)(縁日)
        ID_08101_OTHER_GACHA_PLAY = 8101,

        //白蓮ガスト（通常）
        ID_08201_OTHER_GUST = 8201,

        //白蓮ガスト（一部限定）
        ID_08202_OTHER_GUST = 8202,

        //ガチャカットイン
        ID_08301_GACHA_CUTIN = 8301,
    }
}
