/*
 * Holds a reference to the voice list view controller, while its Initialize and
 * InitializeLocalizingUI overrides only yield one frame and Release does nothing.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using CalbeTia.Sound;
using Brasatia.Common;
using Brasatia.Common.Master;
using System.Collections;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Brasatia.Album
{
    public class VoiceListView : ViewBase
    {
        public VoiceListViewController voiceListViewController;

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
