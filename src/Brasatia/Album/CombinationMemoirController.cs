/*
 * Entry point for the combination memoir tab: Initialize sets up the list controller chain, and
 * SetList hands album scenes to the view controller for filtering and display.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brasatia.Album
{
    public class CombinationMemoirController : MonoBehaviour
    {
        public CombinationMemoirListController combinationMemoirListController;

        public void Initialize()
        {
            combinationMemoirListController.Initialize();
        }

        public void SetList(List<AlbumSceneData> albumList)
        {
            combinationMemoirListController.combinationMemoirListViewController.SetList(albumList);
        }
    }
}
