/*
 * Declares two numbering enums: SoundID gives individual cues small values from 0 to 22, while
 * SoundCategoryID gives category values from 10000 up to 300000000.
 */
using UnityEngine;

namespace CalbeTia
{
    // 0 ~ 9999は共通 (仮実装の単語を使用)
    public enum SoundID
    {
        // BGM
        BGM_TITLE = 0,
        BGM_HOME = 1,
        BGM_NORMAL_BATTLE = 2,
        BGM_BATTLE_SELECT = 3,
        BGM_BOSS_BATTLE = 4,
        BGM_COMMON = 5,
        BGM_GACHA = 6,
        BGM_HAKONIWA = 7,
        BGM_EVENT_HOME = 8,

        // SE
        SE_BUTTON = 9,
        SE_CONFIRM = 10,
        SE_CANCEL = 11,
        VOICE_HOME_1 = 12,

        // Battle
        SE_BATTLE_ATTACK = 13,
        SE_BATTLE_HIT = 14,
        SE_BATTLE_SELECT = 15,
        SE_BATTLE_USE_SKILL = 16,
        SE_BATTLE_DOWN_ENEMY = 17,
        SE_BATTLE_DOWN_MEMBER = 18,
        SE_BATTLE_VICTORY = 19,
        SE_BATTLE_GET_ITEM = 20,
        SE_BATTLE_ENCOUNT_ENEMY = 21,
        SE_BATTLE_ENCOUNT_BOSS = 22,
    }

    /// <summary>
    /// All category values fit in int: the largest, 300000000, is below int.MaxValue of 2147483647.
    /// </summary>
    public enum SoundCategoryID
    {
        // BATTLE
        BATTLE = 10000,

        // ADVENTURE
        ADVENTURE = 20000,

        // キャラクターボイス共通
        CHARACTER_VOICE_COMMON = 100000000,

        // BGM
        BGM = 200000000,

        // SE
        SE = 300000000
    }
}
