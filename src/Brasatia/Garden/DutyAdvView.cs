/*
 * Holds the two avatar images, the background and the name, dialogue and title texts. Initialize
 * and InitializeLocalizingUI each just wait one frame, and Release does nothing.
 */
using CalbeTia.MVC;
using System.Collections;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    /// <summary>
    /// ADVを流すクラス。名前、顔、セリフを流していく。
    /// addする際にはFadeの階層に入れておくと番号を参照しなくて済む。
    /// </summary>
    public class DutyAdvView : ViewBase
    {
        public Image avatarImage1;
        public Image avatarImage2;
        public Image backgroundImage;
        public Text dialogText;
        public Text nameText;
        public Text titleText;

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
