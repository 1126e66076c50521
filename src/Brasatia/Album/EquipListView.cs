/*
 * List view of album equipment icons that opens the equipment detail screen. ShowDetailView
 * instantiates the detail view, hides the header, waits for its asset download, then fills it and
 * fades back in once filling completes; closing the detail view shows the header again and fades
 * in.
 */
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using System;
using System.Collections;
using UnityEngine;
using UniRx;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class EquipListView : ListViewBase<AlbumEquipIcon>
    {
        [SerializeField]
        private EquipAlbumView EquipAlbumView;

        public void Initialize()
        {

        }

        public void Release()
        {

        }

        public IEnumerator ShowDetailView(AlbumEquipData data)
        {
            // コンポーネントをシーン上に展開する
            // 個別で命令を出す．
            var view = UnityEngine.Object.Instantiate(EquipAlbumView);
            view.transform.localPosition = Vector3.zero;
            view.transform.localScale = Vector3.one;
            // Registered before the view is shown, so leaving the detail screen always restores
            // the header hidden just below.
            view.EndAction += () =>
            {
                HeaderManager.controller.headerVisible = true;
                StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
            };
            HeaderManager.controller.headerVisible = false;
            HeaderManager.SetFrontUI(view.gameObject);
            // The album bundle must be downloaded before SetView loads star sprites from it.
            yield return view.Initialize();

            Observable.FromCoroutine(() => view.SetView(data))
                .Subscribe(_ =>
                {
                    StartCoroutine(SceneSystemManager.TransitionSceneFadeIn(0.1f));
                });
        }
    }
}
