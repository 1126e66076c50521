/*
 * A view with no setup or teardown. Both initialization coroutines end at once, and Release does
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brasatia.Formation
{
    public class ResultView : CalbeTia.MVC.ViewBase
    {
        protected override IEnumerator Initialize()
        {
            yield break;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield break;
        }

        protected override void Release()
        {
        }
    }
}
