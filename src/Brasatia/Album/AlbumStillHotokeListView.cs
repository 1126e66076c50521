/*
 * List view for HotokeAlbumIcon items, built on ListViewBase; AlbumStillHotokeListViewController
 * starts its ShowDetailView coroutine once a scene fade-out has finished.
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
    // ちっちゃい神キャラアルバム一急管理
    public class AlbumStillHotokeListView : ListViewBase<HotokeAlbumIcon>
    {
        public void Initialize()
        {
            
        }

        public void Release()
        {
        }

        public IEnumerator ShowDetailView()
        {
            yield return null;
        }
    }
}
