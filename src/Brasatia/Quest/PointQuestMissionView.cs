/*
 * Mission list popup: Initialize runs the base list setup, gives the close button the cancel
 * sound, and destroys the whole view when it is clicked.
 */
using CalbeTia;
using Brasatia.Common;
using Brasatia.Quest.Point;
using UnityEngine.UI;
using UnityEngine;
using UniRx;

namespace Brasatia.Quest
{
    public class PointQuestMissionView : ElementList<PointMissionRewardNode, PointQuestMissionData>
    {
        public Button closeButton;

        public override void Initialize()
        {
            base.Initialize();

            closeButton.SetPlaySE(SeId.ID_00002_CANCEL);

            closeButton.OnClickAsObservable().Subscribe(_ =>
            {
                Destroy(gameObject);
            }).AddTo(this);
        }
    }
}
