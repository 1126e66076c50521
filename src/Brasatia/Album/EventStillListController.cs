/*
 * Holds an EventStillListViewController and forwards Initialize to it.
 */
using UnityEngine;

namespace Brasatia.Album
{
    public class EventStillListController : MonoBehaviour
    {
        public EventStillListViewController eventStillListViewController;

        public void Initialize()
        {
            eventStillListViewController.Initialize();
        }
    }
}
