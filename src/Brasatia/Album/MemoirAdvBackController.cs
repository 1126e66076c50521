/*
 * Holds the background image shown behind a battle-type memoir ADV. SetBackGround is the callback
 * the asset bundle loader uses to place the loaded sprite. The view's setup steps only wait one
 * frame, and Release does nothing.
 */
using System.Collections;
using System.Collections.Generic;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;
namespace Brasatia.Album
{
    public class MemoirAdvBackController : MonoBehaviour
    {
        public MemoirAdvBackView memoirAdvBackView;

        public void SetBackGround(Sprite sprite)
        {
            memoirAdvBackView.background.sprite = sprite;
        }
    }

    public class MemoirAdvBackView : ViewBase
    {
        public Image background;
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
