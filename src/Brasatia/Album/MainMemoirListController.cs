/*
 * Holds the main list's view controller and passes Initialize through to it.
 */
namespace Brasatia.Album
{
    using CalbeTia;
    using Brasatia.Common.Master;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class MainMemoirListController : MonoBehaviour
    {
        public MainMemoirListViewController mainMemoirListViewController;

        public void Initialize()
        {
            this.mainMemoirListViewController.Initialize();
        }
    }
}
