/*
 * Entry component for the event still album; Initialize passes on to its EventStillListController.
 */
using UnityEngine;

namespace Brasatia.Album
{
    /// <summary>
    /// イベントスチルコントローラ
    /// </summary>
    public class EventStillController : MonoBehaviour
    {
        public EventStillListController eventStillListController;

        public void Initialize()
        {
            eventStillListController.Initialize();
        }
    }
}
