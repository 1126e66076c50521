/*
 * Coordinates the still tabs. Initialize sets up the main, character, one-frame and movie
 * controllers, waits one frame and initializes the tab. On every tab selection it resets the main
 * and character views, whatever the index. SetList gives scenes to the main view and characters
 * with scenes to the character view.
 */
using System.Collections;
using System.Collections.Generic;
using CalbeTia.MVC;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brasatia.Album
{
    public class AlbumStillListController : MonoBehaviour
    {
        public TabController tab;
        public MainStillController mainStillController;
        public EventStillController eventStillController;
        public CharacterStillController characterStillController;
        public CombinationStillController combinationStillController;
        public OneFrameStillController oneFrameStillController;
        public MovieStillController movieStillController;

        public IEnumerator Initialize()
        {
            mainStillController.Initialize();
            characterStillController.Initialize();
            oneFrameStillController.Initialize();
            movieStillController.Initialize();
            yield return null;
            tab.Initialize();
            // AddTo ties the subscription to this component, so it is disposed when this object is
            // destroyed.
            tab.OnTabSelect.Subscribe(idx =>
            {
                ResetStillView(idx);
            }).AddTo(this);
        }

        public void Release()
        {
        }

        public void ResetStillView(int idx)
        {
            mainStillController.mainStillListController.mainStillListViewController.ResetStillView();
            characterStillController.hotokeStillListController.hotokeStillListViewController.ResetView();
        }

        /// <summary>
        /// Both views receive the same list instances.
        /// </summary>
        public void SetList(List<AlbumSceneData> scenelist, List<AlbumHotokeData> hotokelist)
        {
            mainStillController.mainStillListController.mainStillListViewController.SetIcon(scenelist);
            characterStillController.hotokeStillListController.hotokeStillListViewController.SetIcon(hotokelist, scenelist);
        }

        public void UpdateList()
        {
        }
    }
}
