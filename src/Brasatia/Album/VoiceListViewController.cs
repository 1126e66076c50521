/*
 * MonoBehaviour whose only member, Initialize, is a coroutine that yields one frame and returns.
 */
using CalbeTia.Manager;
using Cysharp.Threading.Tasks;
using Brasatia.Common.Master;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class VoiceListViewController : MonoBehaviour
    {
        public IEnumerator Initialize()
        {
            yield return null;
        }
    }
}
