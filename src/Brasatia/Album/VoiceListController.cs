/*
 * Controller whose Initialize yields one frame, whose Release does nothing, and whose
 * GetRequiredAssetBundles returns a one-element array whose entry is null.
 */
using CalbeTia.Manager;
using CalbeTia.MVC;
using System.Collections;
using UnityEngine;

namespace Brasatia.Album
{
    public class VoiceListController : ControllerBase
    {
        public VoiceListView VoiceListView;

        protected override string[] GetRequiredAssetBundles()
        {
            return new string[1];
        }

        protected override IEnumerator Initialize()
        {
            yield return null;
        }

        protected override void Release()
        {

        }
    }
}
