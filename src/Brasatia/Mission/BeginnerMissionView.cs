/*
 * BeginnerMissionView sets up the beginner mission view through ViewInit and hides the tag button
 * when IsAllClear returns true. The coroutine then yields one frame.
 */
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using CalbeTia.MVC;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.Mission.Close;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

namespace Brasatia.Mission
{
    public class BeginnerMissionView : MissionViewBase
    {
        public GameObject tagButton;

        public override IEnumerator Initialize(MissionData data)
        {
            ViewInit(data);
            if(IsAllClear())
            {
                tagButton.SetActive(false);
            }
            yield return null;
        }
    }
}
