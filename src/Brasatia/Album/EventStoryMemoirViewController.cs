/*
 * Shows the stories of one event and plays a chosen one as an ADV. When a group opens, the event
 * view calls ClearList, SetList and SetTitle in that order, and SetTitle fills the header with the
 * event's image, name and period. Selecting a box starts StartAdvView, which picks a prefab by
 * scene type, records the scene id in GameData and runs the ADV inside a scene transition, tearing
 * it down on completion.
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
    using UnityEngine.U2D;

    public class EventStoryMemoirViewController : StoryMemoirViewControllerBase<EventStoryMemoirView>
    {
        public override void Initialize()
        {
            base.Initialize();
            this.listView.Initialize();
        }

        protected override void SelectListBox(MemoirData data)
        {
            // Only the scene id of the picked entry is used.
            int scene_id = data.master.scene_id;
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

        public void SetTitle(Brasatia.Common.Master.EventMaster master)
        {
            SpriteAtlas atlas = AssetBundleManager.LoadAsset<SpriteAtlas>(AssetbundleID.ALBUM, "Album");
            // The sprite name is the event id put into eventstory_img_{0}, the same name the event
            // list box uses.
            this.listView.charaImage.sprite = atlas.GetSprite(string.Format("eventstory_img_{0}", master.event_id));
            this.listView.titleText.text = master.name;
            DateTime dateTime = DateTime.Parse(master.start_at);
            DateTime parseTime = DateTime.Parse(master.end_at);
            // Same year 年, month 月, day 日 format as the event list box, with month and day padded
            // to two digits.
            string startDateText = (((dateTime.Year.ToString() + "年" + string.Format("{0:D2}", dateTime.Month) + "月") + string.Format("{0:D2}", dateTime.Day) + "日"));
            string endDateText = ((((parseTime.Year.ToString() + "年" + string.Format("{0:D2}", parseTime.Month) + "月") + string.Format("{0:D2}", parseTime.Day) + "日")));
            this.listView.date.text = startDateText + "～" + endDateText;
        }

        public void ClearList()
        {
            // Forgets the pooled boxes and destroys every child of iconHolder; Destroy takes
            // effect at the end of the frame.
            this.listView.iconBuffer.Clear();
            foreach (Transform transform in this.listView.iconHolder.transform)
            {
                UnityEngine.Object.Destroy(transform.gameObject);
            }
        }

        private IEnumerator StartAdvView(int scene_id)
        {
            GameObject adv;
            Brasatia.Common.Master.SceneMaster master = MasterDataManager.Data.Scene.Find(e => (e.scene_id == scene_id));
            // Type 1 uses advPrefab and every other type uses adv2Prefab; an unknown scene_id
            // leaves master null, and this line throws.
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
            // One frame passes between instantiation and setting play_scenario_id and
            // initializing.
            yield return null;
            SingletonObject<GameData>.Instance.play_scenario_id = scene_id;
            // On completion a transition destroys the ADV, restores the header and changes to the
            // formation BGM.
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
