/*
 * Fills and drives the story memoir list for one character. HotokeMemoirListView calls ClearList,
 * SetList, SetTitle and SetCharaImage in turn, and picking an entry plays that scene. Playing
 * instantiates an adventure prefab chosen by the scene's type, passes it to
 * HeaderManager.SetFrontUI, records the scene id in GameData and starts the controller inside a
 * scene transition. When the adventure completes, a second transition destroys the prefab, shows
 * the header again and switches the BGM.
 */
using Brasatia.Adv;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Common.Master;
using System.Collections;
using System.Collections.Generic;
using CalbeTia.Manager;
using UnityEngine;

namespace Brasatia.Album
{
    public class CharacterStoryMemoirListViewController : StoryMemoirViewControllerBase<CharacterStoryMemoirListView>
    {
        public override void Initialize()
        {
            base.Initialize();
            listView.Initialize();
        }

        protected override void SelectListBox(MemoirData data)
        {
            int scenario_id = data.master.scene_id;
            // This runs as a coroutine because it waits one frame and then waits for the
            // transition.
            StartCoroutine(StartAdvView(scenario_id));
        }
        IEnumerator StartAdvView(int scene_id)
        {

            GameObject adv;
            SceneMaster master = MasterDataManager.Data.Scene.Find(a => a.scene_id == scene_id);
            //adventure 通常 0,command 全画面 1
            if (master.type == 1)
            {
                adv = Instantiate(listView.advPrefab);
            }
            else
            {
                adv = Instantiate(listView.adv2Prefab);
            }

            HeaderManager.SetFrontUI(adv);

    Adv.AdvController controller = adv.GetComponent<Brasatia.Adv.AdvController>();

            // After one frame the scene id is stored on the shared GameData singleton, before
            // controller.Initialize() is called at the end.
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

            // The coroutine ends once the transition wrapping controller.Initialize() finishes;
            // the cleanup lambda above runs later, when onAdvComplete fires.
            yield return StartCoroutine(SceneSystemManager.Transition(controller.Initialize()));
        }

        public override void UpdateList(List<MemoirData> list, List<AlbumSceneData> albumList)
        {
            base.UpdateList(list, albumList);
        }

        public void SetList(List<MemoirData> list, List<AlbumSceneData> albumList)
        {
            UpdateList(list, albumList);
        }

        public void SetTitle(AlbumHotokeData hotokeData)
        {
            if (listView.titleText)
            {
                listView.titleText.text = hotokeData.master.name;
            }
        }

        public void ClearList()
        {
            // Both the buffer and the child objects are dropped, so the next SetList starts with
            // no boxes; Destroy takes effect at the end of the frame.
            listView.iconBuffer.Clear();

            foreach (Transform child in listView.iconHolder.transform)
            {
                Destroy(child.gameObject);
            }
        }

        public void SetCharaImage(AlbumHotokeData hotokeData)
        {
            if (listView.charaImage)
            {
                AssetExtension.SetSpriteByAsset(listView.charaImage, AssetbundleID.CHARACTER_COMMON(hotokeData.master.hotoke_id), "portrait_large", null, false, true);
            }
        }
    }
}
