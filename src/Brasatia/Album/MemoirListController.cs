/*
 * Coordinates the album's four memoir tabs: main, event, character and combination. Initialize
 * sets up each tab's controller, waits one frame, then initializes the tab bar. It subscribes so
 * that every tab selection resets all four lists. SetList gives the same scene album data to each
 * controller, and the character tab also receives the hotoke list. Enabling the object selects tab
 * 0 and resets the lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using UniRx;
using UnityEngine;

namespace Brasatia.Album
{
    public class MemoirListController : MonoBehaviour
    {
        public TabController tab;
        public MainMemoirController mainMemoirController;
        public EventMemoirController eventMemoirController;
        public CharacterMemoirController characterMemoirController;
        public CombinationMemoirController combinationMemoirController;
        
        public IEnumerator Initialize()
        {
            this.mainMemoirController.Initialize();
            this.eventMemoirController.Initialize();
            this.characterMemoirController.Initialize();
            this.combinationMemoirController.Initialize();
            
            yield return null;

            this.tab.Initialize();
            // AddTo ties the subscription to this component's GameObject, so it is disposed when
            // that object is destroyed. The tab index is ignored, and all four lists are reset on
            // every selection.
            this.tab.OnTabSelect.Subscribe(idx => { ResetList(idx); }).AddTo(this);
        }

        public void Release()
        {
            
        }

        public void ResetList(int idx)
        {
            this.mainMemoirController.mainMemoirListController.mainMemoirListViewController.listView.ResetList();
            this.eventMemoirController.eventMemoirListController.eventMemoirListViewController.listView.ResetList();
            this.characterMemoirController.hotokeMemoirListController.hotokeMemoirListViewController.hotokeListView.ResetList();
            this.combinationMemoirController.combinationMemoirListController.combinationMemoirListViewController.listView.ResetList();
        }
        /// <summary>
        /// リストを受け取って名仏のリストとその見た数を更新する
        /// </summary>
        public void SetList(List<AlbumSceneData> scenelist, List<AlbumHotokeData> hotokelist)
        {
            // Each controller builds its own grouping from the same album data.
            this.mainMemoirController.mainMemoirListController.mainMemoirListViewController.SetList(scenelist);
            this.eventMemoirController.eventMemoirListController.eventMemoirListViewController.SetList(scenelist);
            this.characterMemoirController.hotokeMemoirListController.hotokeMemoirListViewController.SetIcon(hotokelist, scenelist);
            this.combinationMemoirController.combinationMemoirListController.combinationMemoirListViewController.SetList(scenelist);
        }

        /// <summary>
        /// 一覧を更新する
        /// </summary>
        public void UpdateList()
        {
        }

        private void OnEnable()
        {
            this.tab.TabSelect(0);
            // The direct call resets the lists even if TabSelect raises no OnTabSelect event.
            ResetList(0);
        }
    }

}
