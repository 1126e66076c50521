/*
 * Numbers sound-effect files. Each member's value equals the five-digit number in its name, so
 * ID_00023_FURNITURE_SET is 23, and the values run from 1 to 60 without gaps. A new effect keeps
 * this pattern by taking 61 and writing the matching digits into its name.
 */
namespace CalbeTia
{
    /// <summary>
    /// SEファイルID
    /// </summary>
    public enum SeId
    {
        /// <summary>
        /// Numbering starts at 1, so default(SeId), which is 0, names no file.
        /// </summary>
        ID_00001_CONFIRM = 1,
        ID_00002_CANCEL = 2,
        ID_00003_SELECT = 3,
        ID_00004_STAMP = 4,
        ID_00005_BATTLE_MOVE = 5,
        ID_00006_ITEM_GET = 6,
        ID_00007_SPAWN_ENEMY = 7,
        ID_00008_SPAWN_SHOUKI = 8,
        ID_00009_SPAWN_BOSS_A = 9,
        ID_00010_TAIKO = 10,
        ID_00011_DOWN_HOTOKE = 11,
        ID_00012_DOWN_ENEMY = 12,
        ID_00013_DOWN_BOSS = 13,
        ID_00014_LEVEL_UP = 14,
        ID_00015_ZAN = 15,
        ID_00016_ATTACK_MOVE = 16,
        ID_00017_THROW = 17,
        ID_00018_JYUTSU = 18,
        ID_00019_BUFF = 19,
        ID_00020_DEBUFF = 20,
        ID_00021_HEAL = 21,
        ID_00022_CUTIN = 22,
        ID_00023_FURNITURE_SET = 23,
        ID_00024_HARVEST_ITEM = 24,
        ID_00025_CAMERA_SHOT = 25,
        ID_00026_MOKUGYO = 26,
        ID_00027_ORIN = 27,
        ID_00028_BROOM = 28,
        ID_00029_VACUUM = 29,
        ID_00030_LEADER_CUTIN = 30,
        ID_00031_QUEST_START = 31,
        ID_00032_BATTLE_START = 32,
        ID_00033_WAVE_START = 33,
        ID_00034_BOSS_BATTLE_WIN = 34,
        ID_00035_GACHA_SATORI = 35,
        ID_00036_SPAWN_BOSS_B = 36,
        /// <summary>
        /// Has the same SPAWN_BOSS_B suffix as 36; only the number prefix keeps the two member
        /// names distinct.
        /// </summary>
        ID_00037_SPAWN_BOSS_B = 37,
        ID_00038_DAMEGE_2HIT = 38,
        ID_00039_MISS = 39,
        ID_00040_DAMAGE_ENSA = 40,
        ID_00041_DAMAGE_CRITICAL = 41,
        ID_00042_DAMEGE_1HIT = 42,
        ID_00043_DAMEGE_CONTINUE = 43,
        ID_00044_NORMAL_BATTLE_WIN = 44,
        ID_00045_JINTSU_EFFECT = 45,
        ID_00046_ENSA = 46,
        ID_00047_KAICHO = 47,
        ID_00048_KAIGO = 48,
        ID_00049_GET_EXJINTSU = 49,
        ID_00050_EXPECTING = 50,
        ID_00051_LIGHTNING = 51,
        ID_00052_SHOOTING_STAR = 52,
        ID_00053_BUDDAH_S = 53,
        ID_00054_BUDDAH_M = 54,
        ID_00055_BUDDAH_L = 55,
        ID_00056_SD_IN = 56,
        ID_00057_SD_FALL = 57,
        ID_00058_SHOJI = 58,
        ID_00059_TOBAN_START = 59,
        ID_00060_TOBAN_FINISH = 60,
    }
}
