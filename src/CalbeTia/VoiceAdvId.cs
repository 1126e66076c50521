/*
 * Numbers ADV voice clips, and each value equals the five digits in its name, so ID_07512_COMMON
 * is 7512. There are three runs: 2601 to 2606, 7501 to 7528 and 8001 to 8008. These fall exactly
 * in the gaps VoiceId leaves, where it jumps from 2501 to 2701, from 7401 to 7601 and from 7901 to
 * 8101. As a result, the two enums never reuse a number.
 */
namespace CalbeTia
{
    public enum VoiceAdvId
    {
        // クエスト開始時ADVボイス // 既存ADVから変換
        ID_02601_QUEST_START_ADV = 2601,
        ID_02602_QUEST_START_ADV = 2602,
        ID_02603_QUEST_START_ADV = 2603,
        ID_02604_QUEST_START_ADV = 2604,
        ID_02605_QUEST_START_ADV = 2605,
        ID_02606_QUEST_START_ADV = 2606,

        ID_07501_COMMON = 7501,
        ID_07502_COMMON = 7502,
        ID_07503_COMMON = 7503,
        ID_07504_COMMON = 7504,
        ID_07505_COMMON = 7505,
        ID_07506_COMMON = 7506,
        ID_07507_COMMON = 7507,
        ID_07508_COMMON = 7508,
        ID_07509_COMMON = 7509,
        ID_07510_COMMON = 7510,
        ID_07511_COMMON = 7511,
        ID_07512_COMMON = 7512,
        ID_07513_COMMON = 7513,
        ID_07514_COMMON = 7514,
        ID_07515_COMMON = 7515,
        ID_07516_COMMON = 7516,
        ID_07517_COMMON = 7517,
        ID_07518_COMMON = 7518,
        ID_07519_COMMON = 7519,
        ID_07520_COMMON = 7520,
        ID_07521_COMMON = 7521,
        ID_07522_COMMON = 7522,
        ID_07523_COMMON = 7523,
        ID_07524_COMMON = 7524,
        ID_07525_COMMON = 7525,
        ID_07526_COMMON = 7526,
        ID_07527_COMMON = 7527,
        ID_07528_COMMON = 7528,

        // 虚無僧ボイス
        ID_08001_OTHER_PROLOGUE = 8001,
        ID_08002_OTHER_PROLOGUE = 8002,
        ID_08003_OTHER_PROLOGUE = 8003,
        ID_08004_OTHER_PROLOGUE = 8004,
        ID_08005_OTHER_PROLOGUE = 8005,
        ID_08006_OTHER_PROLOGUE = 8006,
        ID_08007_OTHER_PROLOGUE = 8007,
        ID_08008_OTHER_PROLOGUE = 8008,
    }
}
