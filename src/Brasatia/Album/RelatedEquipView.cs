/*
 * List view of equipment icons that can open the equipment album page for one entry.
 */
using Brasatia.Common;
using Brasatia.Common.Master;
using System.Collections;
using UnityEngine;
using CalbeTia;
using System;
using CalbeTia.Object;
using CalbeTia.Sound;
using CalbeTia.Manager;
using UniRx;
using System.Collections.Generic;

namespace Brasatia.Album
{
    public class RelatedEquipView : ListViewBase<AlbumEquipIcon>
    {
        [SerializeField]
        private EquipAlbumView EquipAlbumView;
        public void Initialize()
        {
            
        }

        public void Release()
        {

        }

        /// <summary>
        /// Creates the equipment page at the origin, hides the header and brings the page to the
        /// front. When the page's SetView finishes it fades the scene in over 0.1 seconds.
        /// EndAction repeats that fade-in when the page is closed.
        /// </summary>
        public IEnumerator ShowDetailView(AlbumEquipData data)
        {
            var equipAlbumView = Instantiate(EquipAlbumView);
            equipAlbumView.transform.localPosition = Vector3.zero;
            equipAlbumView.transform.localScale = Vector3.one;
            equipAlbumView.EndAction += () =>
            {
                StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
            };
            // The header stays hidden here. Nothing in this method shows it again.
            HeaderManager.controller.headerVisible = false;
            HeaderManager.SetFrontUI(equipAlbumView.gameObject);
            yield return equipAlbumView.Initialize();
            Observable.FromCoroutine(() => equipAlbumView.SetView(data), false)
                .Subscribe(_ =>
       {
           StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
       });

        }
    }
}
