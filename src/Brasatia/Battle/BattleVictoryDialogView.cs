/*
 * A ViewBase that exposes only a return button. Its initialize coroutines each yield a single
 * frame, Release does nothing, and it registers no handler for the button itself.
 */
using CalbeTia.MVC;
using Brasatia.Common;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class BattleVictoryDialogView : ViewBase
    {

        public Button returnButton;

        protected override IEnumerator Initialize()
        {
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

    }
}
