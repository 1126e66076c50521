/*
 * Holds a HotokeStillListViewController and forwards Initialize to it.
 */
using UnityEngine;
using UniRx;
using CalbeTia.Manager;

namespace Brasatia.Album
{
    public class HotokeStillListController : MonoBehaviour
    {
        public HotokeStillListViewController hotokeStillListViewController;

        public void Initialize()
        {
            hotokeStillListViewController.Initialize();
        }
    }
}
