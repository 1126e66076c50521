/*
 * Holds the event story list's view controller; Initialize passes through to it and Release does
 * nothing.
 */
namespace Brasatia.Album
{
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class EventStoryMemoirController : MonoBehaviour
    {
        public EventStoryMemoirViewController eventStoryMemoirViewController;

        public void Initialize()
        {
            this.eventStoryMemoirViewController.Initialize();
        }

        public void Release()
        {
        }
    }
}
