/*
 * Event-tab mission list whose setup only hands the shared mission data to the base class and then
 * yields one frame.
 */
using System.Collections;
using System.Collections.Generic;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Mission
{
    public class EventMissionView : MissionViewBase
    {
        /// <summary>
        /// 初期化処理
        /// </summary>
        public override IEnumerator Initialize(MissionData data)
        {
            ViewInit(data);
            yield return null;
        }
    }
}
