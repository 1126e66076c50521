/*
 * Holds the event list's view controller; Initialize passes through to it and Release does
 * nothing.
 */
namespace Brasatia.Album
{
    using CalbeTia;
    using Brasatia.Common.Master;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class EventMemoirListController : MonoBehaviour
    {
        public EventMemoirListViewController eventMemoirListViewController;

        public void Initialize()
        {
            this.eventMemoirListViewController.Initialize();
        }

        public void Release()
        {
        }
    }
}
