/*
 * Entry point of the event memoir page. Initialize reaches the event list's view controller
 * through the list controller, and SetList hands it the unlocked album entries to group and
 * display.
 */
namespace Brasatia.Album
{
    using CalbeTia;
    using Brasatia.Common.Master;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class EventMemoirController : MonoBehaviour
    {
        public EventMemoirListController eventMemoirListController;

        public void Initialize()
        {
            this.eventMemoirListController.Initialize();
        }

        public void SetList(List<AlbumSceneData> albumList)
        {
            this.eventMemoirListController.eventMemoirListViewController.SetList(albumList);
        }
    }
}
