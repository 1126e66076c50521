/*
 * Forwards Initialize to the hotoke memoir view controller, which sets up the hotoke icon list and
 * its view.
 */
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class HotokeMemoirListController : MonoBehaviour
    {
        public HotokeMemoirListViewController hotokeMemoirListViewController;

        public void Initialize()
        {
            hotokeMemoirListViewController.Initialize();
        }
    }
}
