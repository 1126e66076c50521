/*
 * Popup whose button switches to the formation scene and then closes itself. Initialize runs the
 * base setup first and ties the subscription to this component's lifetime.
 */
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Quest
{
    public class FormationTransitionPopup : CommonPopup
    {
        public Button formationButton;

        public override void Initialize()
        {
            base.Initialize();

            this.formationButton.OnClickAsObservable().Subscribe(_ =>
            {
                SceneSystemManager.ChangeScene(SceneID.FORMATION);
                Close();
            }).AddTo(this);
        }

    }
}
