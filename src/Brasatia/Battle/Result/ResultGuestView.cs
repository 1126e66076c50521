/*
 * Holds the helper character's image and the base image behind it; the lifecycle hooks only wait
 * one frame, and nothing here assigns either image.
 */
using System.Collections;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle.Result
{
    /*
     *  お助けさん表示
     */
    public class ResultGuestView : ViewBase
    {
        public Image guestBaseImage; // 下地(ない場合はactive false)
        public Image guestImage; // お助けさん画像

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
