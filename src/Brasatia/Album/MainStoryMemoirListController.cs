/*
 * Shows the scenes of one main-story memoir as a list and plays the chosen scene.
 * MainStoryMemoirListController only forwards initialization to the view controller, and the
 * view's return button hides the view's own GameObject. The view controller fills entries through
 * the base UpdateList. Tapping an entry starts a coroutine that looks up the scene master. Normal
 * scenes open the ADV prefab; any other type opens a second ADV prefab over a background sprite
 * loaded from an asset bundle. Both paths set the shared scenario id before the ADV is
 * initialized. On completion they destroy what they created, show the header again and switch the
 * BGM.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CalbeTia.Sound;
using Brasatia.Common.Master;
using Brasatia.Protocol.Album.Get;
using Brasatia.Protocol.Quest;
using UniRx;
using UnityEngine;
using CalbeTia;
using CalbeTia.Object;
using CalbeTia.Manager;
using Brasatia.Adv;

namespace Brasatia.Album
{
    public class MainStoryMemoirListController : MonoBehaviour
    {
        public MainStoryMemoirListViewController mainStoryMemoirListViewController;

        public void Initialize()
        {
            mainStoryMemoirListViewController.Initialize();
        }

        public void Release()
        {
            
        }
    }

    /// <summary>
    /// Holds the prefabs the view controller instantiates for each kind of scene playback.
    /// </summary>
    public class MainStoryMemoirListView : ListViewBase<StoryMemoirListBox>
    {
        public GameObject advPrefab;
        public GameObject adv2Prefab;
        public GameObject advBackGroundPrefab;

        public void Initialize()
        {
            this.returnButton.onClick.AddListener(OnReturnButtonClicked);
        }


        public void Release()
        {

        }

        public override void OnReturnButtonClicked()
        {
            base.OnReturnButtonClicked();
            // Runs the base handling first, then hides this view.
            gameObject.SetActive(false);
        }
    }


    public class MainStoryMemoirListViewController : StoryMemoirViewControllerBase<MainStoryMemoirListView>
    {
        public MainStoryMemoirListViewController()
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            this.listView.Initialize();
        }
        
        /// <summary>
        /// 選択された際に呼ばれます
        /// </summary>
        protected override void SelectListBox(MemoirData data)
        {
            var scene_id = data.master.scene_id;
            StartCoroutine(StartAdvView(scene_id));
        }

        /// <summary>
        /// 一覧を更新します。
        /// </summary>
        public override void UpdateList(List<MemoirData> list, List<AlbumSceneData> albumList)
        {
            base.UpdateList(list, albumList);
        }

        /// <summary>
        /// リストをセットして更新する処理を呼ぶ。
        /// </summary>
        public void SetList(List<MemoirData> list, List<AlbumSceneData> albumList)
        {
            this.UpdateList(list, albumList);

        }

        /// <summary>
        /// 受け取ったタイトルを受け取って反映させる
        /// </summary>
        public void SetTitle(string title)
        {
            this.listView.titleText.text = title;
        }

        public void ClearList()
        {
            // Empties the pool and destroys every child of iconHolder, so the next UpdateList
            // builds fresh entries.
            this.listView.iconBuffer.Clear();
            foreach(Transform tran in this.listView.iconHolder.transform)
            {
                GameObject.Destroy(tran.gameObject);
            }
        }

        IEnumerator StartAdvView(int scene_id)
        {
			var master = MasterDataManager.Data.Scene.Find(a => a.scene_id == scene_id);
            // Only the NORMAL type takes the plain path; every other value goes to the battle path
            // with its own background.
            if(master.type == (int)SceneMaster.Type.NORMAL)
            {
                yield return this.SetADVNormal(scene_id);
            }
            else
            {
                yield return this.SetADVBattle(scene_id);
            }
        }

        IEnumerator SetADVNormal(int scene_id)
        {
            var adv = GameObject.Instantiate(this.listView.advPrefab);
            HeaderManager.SetFrontUI(adv);
            var controller = adv.GetComponent<Brasatia.Adv.AdvController>();
            // Set before the ADV is initialized in the transition below.
            SingletonObject<GameData>.Instance.play_scenario_id = scene_id;

            // Registered before Initialize runs, so completion is handled however soon it fires.
            controller.onAdvComplete += (object sender, System.EventArgs e) =>
            {
                // Cleanup happens inside a scene transition: the ADV object is destroyed, the
                // header is shown and the formation BGM is restored.
                StartCoroutine(SceneSystemManager.Transition(() =>
                {
                    GameObject.Destroy(adv.gameObject);

                    HeaderManager.controller.headerVisible = true;
                    SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION));
                }));
            };

            // The coroutine ends once the transition that runs controller.Initialize has finished.
            yield return StartCoroutine(SceneSystemManager.Transition(controller.Initialize()));

            
        }

        IEnumerator SetADVBattle(int scene_id)
        {
            var advBack = GameObject.Instantiate(this.listView.advBackGroundPrefab);
            HeaderManager.SetFrontUI(advBack);
            // Lets this canvas use its own sort order instead of inheriting one from a parent
            // canvas.
            advBack.GetComponent<Canvas>().overrideSorting = true;
            var backController = advBack.GetComponent<MemoirAdvBackController>();
            // The bundle must be downloaded before the sprite can be loaded from it.
            yield return this.StartCoroutine(AssetBundleManager.DownloadAssetBundles(new string[] { AssetbundleID.BACKGROUND(AlbumConsts.MemoirBackID) }));
            var loadCoroutine = AssetBundleManager.LoadAssetAsync<UnityEngine.Sprite>(AssetbundleID.BACKGROUND(AlbumConsts.MemoirBackID), AlbumConsts.MemoirBackID, backController.SetBackGround);
            // Started without being awaited. The sprite reaches SetBackGround through the callback
            // whenever loading ends, so the ADV below can start before the background appears.
            this.StartCoroutine(loadCoroutine);

            var adv = GameObject.Instantiate(this.listView.adv2Prefab);
            HeaderManager.SetFrontUI(adv);
            var controller = adv.GetComponent<Brasatia.Adv.AdvController>();
            SingletonObject<GameData>.Instance.play_scenario_id = scene_id;

            controller.onAdvComplete += (object sender, System.EventArgs e) =>
            {
                StartCoroutine(SceneSystemManager.Transition(() =>
                {
                    GameObject.Destroy(adv.gameObject);
                    // The battle path also owns the background object, so both instances are
                    // destroyed together.
                    GameObject.Destroy(advBack.gameObject);

                    HeaderManager.controller.headerVisible = true;
                    SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION));
                }));
            };

            yield return StartCoroutine(SceneSystemManager.Transition(controller.Initialize()));
        }

    }

}
