/*
 * List view of AlbumStill entries that also owns a tab, set up through Initialize.
 */
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brasatia.Album
{
    public class AlbumStillListView : ListViewBase<AlbumStill>
    {
        [SerializeField]
        private TabController tab;

        public void Initialize()
        {
            tab.Initialize();
        }

        public void Release()
        {
        }
    }
}
