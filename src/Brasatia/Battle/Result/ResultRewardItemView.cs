/*
 * A view for one reward item, holding its icon image and count text. Its lifecycle methods do no
 * setup and only yield one frame, so callers fill the fields themselves.
 */
using System.Collections;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle.Result
{
    public class ResultRewardItemView : ViewBase
    {
        //==============================
        // public v2rc11
        //==============================
        public Image            itemImage;
        public Text             itemNumText;

        //==============================
        // Private Method v2rc11
        //==============================

        protected override IEnumerator Initialize()
        {
            // Nothing to set up; yields a single frame so DoInitialize callers still wait one
            // frame.
            yield return null;
        }

        //初期化処理その2(必要になったら）
        protected override IEnumerator InitializeLocalizingUI(){yield return null;}
        //終了処理
        protected override void Release(){}
    }
}
