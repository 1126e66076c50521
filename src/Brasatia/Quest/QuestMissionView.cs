/*
 * Lists mission reward nodes for QuestMissionData entries; Initialize wires the close button, with
 * the cancel sound, to destroy this whole view's object.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;
using CalbeTia;
using Brasatia.Common.Master;

namespace Brasatia.Quest
{
    public class QuestMissionView : ElementList<MissionRewardNode, QuestMissionData>
    {
        public Button closeButton;

        public override void Initialize()
        {
            base.Initialize();

            closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
            closeButton.OnClickAsObservable().Subscribe(_ => { Destroy(gameObject); }).AddTo(this);
        }
    }
}
