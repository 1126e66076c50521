/*
 * A view with no setup of its own: both initialization coroutines yield a single frame, and
 * Release does nothing.
 */
using System.Collections;
using CalbeTia.MVC;

namespace Brasatia.MailBox
{
    public class MailBoxFilterView : ViewBase
    {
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
            // nop
        }
    }
}
