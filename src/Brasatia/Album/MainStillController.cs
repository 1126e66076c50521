/*
 * Entry component for the main story still album; Initialize passes on to its
 * MainStillListController.
 */
using UnityEngine;

namespace Brasatia.Album
{
    //メインストーリー管理
    public class MainStillController : MonoBehaviour
    {
        public MainStillListController mainStillListController;

        public void Initialize()
        {
            mainStillListController.Initialize();
        }
    }
}
