/*
 * List of AlbumStill icons for one Hotoke's stills, with a back button and a StillWideView.
 * ShowView swaps this list for the wide view, and the wide view's back action brings the list
 * back. The back button runs BackAction and then hides this object.
 */
using System;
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
    // ちっちゃい神キャラアルバム立ち絵一覧管理
    public class CharacterStillListView : ListViewBase<AlbumStill>
    {
        public StillWideView stillWideView;

        public Button backButton;

        public Action BackAction;

        public void Initialize()
        {
            // Initialize should run only once, since each call adds another listener.
            this.backButton.onClick.AddListener(() => OnBackButtonClicked());
            this.stillWideView.gameObject.SetActive(false);
        }

        public void Release()
        {
        }

        public void OnBackButtonClicked()
        {
            // Callers hook this, for example to re-show the Hotoke list, before this object hides
            // itself.
            BackAction?.Invoke();
            this.gameObject.SetActive(false);
        }

        public IEnumerator ShowView(StillMaster data, List<StillMaster> stillMasterList)
        {
            this.stillWideView.gameObject.SetActive(true);
            this.stillWideView.Load(data, stillMasterList);
            yield return this.stillWideView.Initialize();

            // A handler is added on every ShowView call and none is removed here. Each added
            // handler reactivates this list when the wide view goes back.
            this.stillWideView.BackAction += () => 
            {
                gameObject.SetActive(true);
            };

            // The list hides only after the wide view has loaded and finished initializing.
            this.gameObject.SetActive(false);
        }
    }
}
