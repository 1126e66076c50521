/*
 * Dialog view exposing a public continue button and ShowSupportFlg; NonSerialized keeps the flag
 * out of scene data, so each instance starts false and only code sets it. Its lifecycle overrides
 * do no work.
 */
using CalbeTia.MVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class BattleItemGetDialogView : ViewBase
    {
        public Button continueButton;
        [System.NonSerialized]
        public bool ShowSupportFlg = false;//追加報酬を表示するかフラグ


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
