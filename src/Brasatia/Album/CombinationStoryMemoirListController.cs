/*
 * Thin MonoBehaviour that holds the combination story list's view controller and passes Initialize
 * through to it.
 */
namespace Brasatia.Album
{
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class CombinationStoryMemoirListController : MonoBehaviour
    {
        public CombinationStoryMemoirListViewController combinationStoryMemoirListViewController;

        public void Initialize()
        {
            this.combinationStoryMemoirListViewController.Initialize();
        }
    }
}
