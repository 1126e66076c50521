/*
 * Holds the fixed list of voice ids that the hotoke album's voice tab offers, wrapping each one in
 * a serializable VoiceData entry. DoInitialize replaces the list with a new one on every call, so
 * calling it again never duplicates entries, and then yields one frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using UnityEngine;

namespace Brasatia.Album
{
    /// <summary>
    /// 仏アルバムのボイス一覧（並びは HotokeVoiceTabView のセリフ表示フラグと同じ）
    /// </summary>
    public class AlbumVoiceController : MonoBehaviour
    {
        /// <summary>
        /// ボイス1件
        /// </summary>
        [Serializable]
        public class VoiceData
        {
            public VoiceId voiceId;

            public VoiceData(VoiceId voiceId)
            {
                this.voiceId = voiceId;
            }
        }

        public HotokeVoiceTabView hotokeVoiceTabView;

        /// <summary>
        /// Excluded from serialization, so it starts empty and only holds entries once DoInitialize
        /// has run.
        /// </summary>
        [NonSerialized]
        public List<VoiceData> voiceDataList = new List<VoiceData>();

        public IEnumerator DoInitialize()
        {
            // Position in this list lines up with HotokeVoiceTabView's flags, so inserting or
            // reordering an entry shifts the meaning of every later one.
            voiceDataList = new List<VoiceData>
            {
                new VoiceData(VoiceId.ID_07301_GACHA_NEW),          // 入手
                new VoiceData(VoiceId.ID_06101_MANDARA_ATTACK),     // マンダラ攻撃術
                new VoiceData(VoiceId.ID_06201_MANDARA_DEFENCE),    // マンダラ守備術
                new VoiceData(VoiceId.ID_06301_MANDARA_VIRTUE),     // マンダラ徳術
                new VoiceData(VoiceId.ID_06401_MANDARA_EVENT),      // マンダラシナリオ
                new VoiceData(VoiceId.ID_06501_MANDARA_SATORI),     // マンダラ開帳
                new VoiceData(VoiceId.ID_06601_MANDARA_COMPLETE),   // マンダラコンプリート
                new VoiceData(VoiceId.ID_07601_OTHER_YEAR),         // 1周年
                new VoiceData(VoiceId.ID_07602_OTHER_YEAR),         // 2周年
                new VoiceData(VoiceId.ID_07701_OTHER_USER_YEAR),    // 登録1周年
                new VoiceData(VoiceId.ID_07702_OTHER_USER_YEAR),    // 登録2周年
            };
            yield return null;
        }
    }
}
