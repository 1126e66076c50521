/*
 * Forwards Initialize to the combination memoir view controller, which prepares the list and its
 * story controller; Release does nothing.
 */
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class CombinationMemoirListController : MonoBehaviour
    {
        public CombinationMemoirListViewController combinationMemoirListViewController;

        /// <summary>
        /// 記憶一覧
        /// </summary>
        public void Initialize()
        {
            combinationMemoirListViewController.Initialize();
        }

        public void Release()
        {

        }


    }
}
