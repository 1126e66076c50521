/*
 * Shows a countdown to the next midnight of the time reported by TimeSystemManager. Enabling the
 * object starts a coroutine that rewrites the countdown text every frame, and destroying the
 * object stops it. Setup only passes the shared mission data to the base class.
 */
using System;
using System.Collections;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Mission
{
    /// <summary>
    /// ミッションデイリー表示用クラス
    /// </summary>
    public class DailyMissionView : MissionViewBase
    {
        /// <summary>
        /// Receives the hours:minutes countdown written by TimeUpdate.
        /// </summary>
        public Text dailyUpdateText;
        /// <summary>
        /// コルーチン情報
        /// </summary>
        private Coroutine coroutine;

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="data">ミッションデータ情報</param>
        public override IEnumerator Initialize(MissionData data)
        {
            ViewInit(data);
            yield return null;
        }

        private IEnumerator TimeUpdate()
        {
            while (true)
            {
                DateTime nowDateTime = TimeSystemManager.Instance.Now;
                DateTime tomorrowDateTimeTemp = nowDateTime.AddDays(1);
                // Rebuilding the date of now plus one day at 0:00:00 gives the coming midnight.
                // For example, at 22:15:30 the span is 1:44:30 and the text reads "01:44"; seconds
                // are dropped.
                DateTime tomorrowDateTime = new DateTime(tomorrowDateTimeTemp.Year, tomorrowDateTimeTemp.Month, tomorrowDateTimeTemp.Day, 0, 0, 0);
                TimeSpan diffSpan = tomorrowDateTime - nowDateTime;
                dailyUpdateText.text = string.Format("{0:00}:{1:00}", diffSpan.Hours, diffSpan.Minutes);
                yield return null;
            }
            
        }


        private void OnDestroy()
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }

        private void OnEnable()
        {
            // Unity stops a component's coroutines when its GameObject is deactivated, so each
            // enable starts a fresh one.
            coroutine = StartCoroutine(TimeUpdate());
        }
    }
}
