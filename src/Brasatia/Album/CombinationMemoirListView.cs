/*
 * Combination memoir list view that plays a chosen scene. ShowView starts a coroutine that
 * instantiates an adventure prefab, passes it to HeaderManager.SetFrontUI, records the scene id in
 * GameData and runs the controller's Initialize inside a scene transition. When the adventure
 * completes, another transition destroys the prefab, shows the header again and switches the BGM.
 */
using CalbeTia;
using CalbeTia.Object;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using Brasatia.Common.Master;
using Brasatia.Adv;
using CalbeTia.Manager;

namespace Brasatia.Album
{
    public class CombinationMemoirListView : ListViewBase<CombinationMemoirListBox>
    {
        public GameObject advPrefab;
        public GameObject adv2Prefab;
        public CombinationStoryMemoirListController combinationStoryMemoirListController;

        public void Initialize()
        {
            combinationStoryMemoirListController.Initialize();
            // The story controller starts out hidden; ResetList hides it again and shows this
            // list.
            combinationStoryMemoirListController.gameObject.SetActive(false);
        }

        public void Release()
        {
        }

        public void ShowView(int scene_id)
        {
            StartCoroutine(StartAdvView(scene_id));
        }

        public void ResetList()
        {
            combinationStoryMemoirListController.gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
        IEnumerator StartAdvView(int scene_id)
        {
            GameObject adv;
            SceneMaster master = MasterDataManager.Data.Scene.Find(a => a.scene_id == scene_id);
            //adventure 通常 0,command 全画面 1
            if (master.type == 1)
            {
                adv = Instantiate(advPrefab);
            }
            else
            {
                adv = Instantiate(adv2Prefab);
            }

            HeaderManager.SetFrontUI(adv);

            AdvController controller = adv.GetComponent<Brasatia.Adv.AdvController>();

            // One frame passes before the scene id is written to the GameData singleton, and that
            // write comes before controller.Initialize() is called.
            yield return null;
            SingletonObject<GameData>.Instance.play_scenario_id = scene_id;
            controller.onAdvComplete += (sender, e) =>
            {
                StartCoroutine(SceneSystemManager.Transition(() =>
                {
                    Destroy(adv);
                    HeaderManager.controller.headerVisible = true;
                    CalbeTia.Sound.SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION));
                }));
            }; // もう何かadv終わると行くやつ。

            // The handler above fires only later, on onAdvComplete.
            yield return StartCoroutine(SceneSystemManager.Transition(controller.Initialize()));
        }
    }
}
