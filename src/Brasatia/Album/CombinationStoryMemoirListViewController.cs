/*
 * Shows a combination story list and plays a picked scene as an ADV. SelectListBox starts
 * StartAdvView, which chooses a prefab by the scene's master type, puts it on the front UI,
 * records the scene id in GameData and runs the ADV controller inside a scene transition. A
 * completion handler tears the ADV down again.
 */
namespace Brasatia.Album
{
    using CalbeTia;
    using CalbeTia.Manager;
    using CalbeTia.Object;
    using CalbeTia.Sound;
    using Brasatia.Adv;
    using Brasatia.Common.Master;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using UnityEngine;

    public class CombinationStoryMemoirListViewController : StoryMemoirViewControllerBase<CombinationStoryMemoirListView>
    {
        public override void Initialize()
        {
            base.Initialize();
            this.listView.Initialize();
        }

        public void SelectListBox(int scene_id)
        {
            base.StartCoroutine(this.StartAdvView(scene_id));
        }

        public override void UpdateList(List<MemoirData> list, List<AlbumSceneData> albumList)
        {
            base.UpdateList(list, albumList);
        }

        public void SetList(List<MemoirData> list, List<AlbumSceneData> albumList)
        {
            this.UpdateList(list, albumList);
        }

        private IEnumerator StartAdvView(int scene_id)
        {
            GameObject adv;
            // A scene_id missing from master data leaves master null, and the type check then
            // throws.
            Brasatia.Common.Master.SceneMaster master = MasterDataManager.Data.Scene.Find(e => (e.scene_id == scene_id));
            // Type 1 uses advPrefab; any other type uses adv2Prefab.
            if (master.type == 1)
            {
                adv = UnityEngine.Object.Instantiate<GameObject>(this.listView.advPrefab);
            }
            else
            {
                adv = UnityEngine.Object.Instantiate<GameObject>(this.listView.adv2Prefab);
            }
            HeaderManager.SetFrontUI(adv);
            AdvController advController = adv.GetComponent<AdvController>();
            // Waits one frame after instantiating before the id is set and the ADV is initialized.
            yield return null;
            SingletonObject<GameData>.Instance.play_scenario_id = scene_id;
            // Registered before Initialize runs; on completion a transition destroys the ADV,
            // shows the header again and switches to the formation BGM.
            advController.onAdvComplete += (o, eventArgs) => {
                base.StartCoroutine(CalbeTia.Manager.SceneSystemManager.Transition(delegate {
                    UnityEngine.Object.Destroy(adv);
                    HeaderManager.controller.headerVisible = true;
                    SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION), 0f, 1f, null);
                }));
            };
            yield return base.StartCoroutine(CalbeTia.Manager.SceneSystemManager.Transition(advController.Initialize()));
        }
    }
}
