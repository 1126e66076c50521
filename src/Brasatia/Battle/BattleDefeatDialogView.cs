/*
 * Dialog view exposing two public buttons, continue and return, for other code to wire up; its
 * ViewBase initialization coroutines only yield null once and Release does nothing.
 */
using CalbeTia.MVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class BattleDefeatDialogView : ViewBase
    {
        public Button continueButton;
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
