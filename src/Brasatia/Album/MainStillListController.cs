/*
 * Holds a MainStillListViewController and forwards Initialize to it.
 */
using UnityEngine;

namespace Brasatia.Album
{
    public class MainStillListController : MonoBehaviour
    {
        public MainStillListViewController mainStillListViewController;

        public void Initialize()
        {
            mainStillListViewController.Initialize();
        }
    }
}
