/*
 * Top of the main memoir page: holds the main list controller and passes Initialize down to it.
 */
namespace Brasatia.Album
{
    using CalbeTia;
    using Brasatia.Common.Master;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class MainMemoirController : MonoBehaviour
    {
        public MainMemoirListController mainMemoirListController;

        public void Initialize()
        {
            this.mainMemoirListController.Initialize();
        }
    }
}
