/*
 * Event memoir list view. Initialize sets up its event memoir controller first and then its
 * serialized tab bar; Release does nothing.
 */
using CalbeTia;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class MemoirListView : ListViewBase<EventMemoirListBox>
    {
        public EventMemoirController eventMemoirController;
        [SerializeField]
        private TabController Tab;
        public void Initialize()
        {
            this.eventMemoirController.Initialize();
            this.Tab.Initialize();
        }

        public void Release()
        {
            
        }
    }

}
