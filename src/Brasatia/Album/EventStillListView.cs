/*
 * List of AlbumStill icons for event stills. ShowView opens the StillWideView and hides this list
 * until the wide view's back action reactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using Brasatia.Common.Master;
using UniRx;
using CalbeTia.Manager;
using Brasatia.Album;

namespace Brasatia.Album
{
    // イベントスチルアルバム管理
    public class EventStillListView : ListViewBase<AlbumStill>
    {
        public StillWideView stillWideView;
        public void Initialize()
        {
            this.stillWideView.gameObject.SetActive(false);
        }

        public void Release()
        {
        }

        public IEnumerator ShowView(StillMaster data, List<StillMaster> stillMasterList)
        {
            this.stillWideView.gameObject.SetActive(true);
            this.stillWideView.Load(data, stillMasterList);
            // The list stays visible until the wide view finishes its Initialize coroutine.
            yield return this.stillWideView.Initialize();

            // A new handler is added on every ShowView call.
            this.stillWideView.BackAction += () =>
            {
                gameObject.SetActive(true);
            };

            this.gameObject.SetActive(false);
        }
    }
}
