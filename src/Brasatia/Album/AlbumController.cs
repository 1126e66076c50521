/*
 * Runs the album scene. Initialize prepares the view, starts the formation BGM and the partner's
 * archive voice, shows the header and wires the back button. It then requests album data and polls
 * updateOK until it is set. AlbumListCallBack pairs each response entry with its master record by
 * id into five lists. SetList downloads character bundles, drops characters the player doesn't own
 * and pushes the lists into the tab views before raising updateOK. Only then are the tabs
 * initialized and, if the scene argument asks for it, the Story tab is opened.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using Brasatia.Common;
using System.Linq;
using CalbeTia.Sound;
using Brasatia.Common.Master;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.MVC;
using CalbeTia.Object;
using Brasatia.ItemInventory;
using Brasatia.Protocol.Album.Get;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Brasatia.Album
{
    public class AlbumController : ControllerBase
    {

        [SerializeField]
        AlbumView AlbumView;
        /// <summary>
        /// Handshake flag: cleared by UpdateAlbumList, set by SetList on success or by
        /// AlbumListCallBack on failure; Initialize waits on it through IsUpdateOk.
        /// </summary>
        bool updateOK = false;

        /// <summary>
        /// Rebuilt on each successful response; hotokelist is later filtered to owned characters,
        /// and the scene and character lists go by reference to both the memoir and still views.
        /// </summary>
        List<AlbumHotokeData> hotokelist;
        List<AlbumEnemyData> enemylist;
        List<AlbumEquipData> equiplist;
        List<AlbumSeatData> seatlist;
        List<AlbumSceneData> scenelist;

        [SerializeField]
        Button BackButton;


        protected override string[] GetRequiredAssetBundles()
        {
            return new string[]
            {
                AssetbundleID.ALBUM,
                AssetbundleID.BATTLE,
                AssetbundleID.COMMON,
                AssetbundleID.EQUIPICON,
                AssetbundleID.SEATICON,
            };
        }

        protected override IEnumerator Initialize()
        {
            yield return AlbumView.DoInitialize();
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(BgmId.ID_00006_FORMATION));
            yield return PlayFavoriteHotokeVoice();
            CalbeTia.Manager.HeaderManager.controller.headerVisible = true;
            BackButton.onClick.AddListener(OnBackButtoClicked);

            UpdateAlbumList();
            yield return IsUpdateOk();
            // One more frame passes after the lists are applied before the tabs are initialized.
            yield return null;
            AlbumView.TabInitialize();
            if (BrasatiaSceneArgument.processingType == BrasatiaSceneArgument.ProcessingType.AlbumStory)
            {
                AlbumView.ViewTab.TabSelect((int) AlbumTabType.Story);
                // Resetting the argument makes the Story tab jump happen once, not on later
                // visits.
                BrasatiaSceneArgument.processingType = BrasatiaSceneArgument.ProcessingType.None;
            }
        }

        protected override void Release()
        {
        }

        IEnumerator IsUpdateOk()
        {
            while(!updateOK)
            {
                yield return null;
            }
        }

        public void UpdateAlbumList()
        {
            updateOK = false;

            var request = new Protocol.Album.Get.RequestAlbumGet();
            Brasatia.Protocol.Album.Get.Protocol_AlbumGet.Send(request, AlbumListCallBack);

        }

        void AlbumListCallBack(ResponseCommon<ResponseAlbumGet> res)
        {
            // Status 1 is the only success case; any other status leaves the previous lists as
            // they were.
            if(res.status == 1)
            {
                Debug.Log("Receive ok. res.result=" + JsonUtility.ToJson(res.result));
                List<ResponseAlbumGetHotoke> Resphotokelist = res.result.hotoke;
                List<ResponseAlbumGetEnemy> Respenemylist = res.result.enemy;
                List<ResponseAlbumGetEquip> Respequiplist = res.result.equip;
                List<ResponseAlbumGetSeat> Respseatlist = res.result.seat;
                List<ResponseAlbumGetScene> Respscenelist = res.result.scene;

                hotokelist = new List<AlbumHotokeData>();
                foreach(var hotoke in Resphotokelist)
                {
                    // Each response entry is paired with the first master record whose id matches,
                    // keeping response order.
                    var item = new AlbumHotokeData(hotoke, MasterDataManager.Data.Hotoke.Find(a => a.hotoke_id == hotoke.hotoke_id));

                    hotokelist.Add(item);
                }

                enemylist = new List<AlbumEnemyData>();
                foreach(var enemy in Respenemylist)
                {
                    var item = new AlbumEnemyData(enemy, MasterDataManager.Data.EnemyAlbum.Find(a => a.image_id == enemy.image_id));

                    enemylist.Add(item);
                }

                equiplist = new List<AlbumEquipData>();
                foreach(var equip in Respequiplist)
                {
                    var item = new AlbumEquipData(equip, MasterDataManager.Data.Equip.Find(a => a.equip_id == equip.equip_id));

                    equiplist.Add(item);
                }


                seatlist = new List<AlbumSeatData>();
                foreach(var seat in Respseatlist)
                {
                    var item = new AlbumSeatData(seat, MasterDataManager.Data.Seat.Find(a => a.seat_id == seat.seat_id));

                    seatlist.Add(item);
                }

                scenelist = new List<AlbumSceneData>();
                foreach(var scene in Respscenelist)
                {
                    var item = new AlbumSceneData(scene, MasterDataManager.Data.Scene.Find(a => a.scene_id == scene.scene_id));

                    scenelist.Add(item);
                }

                StartCoroutine(SetList());
            }else
            {
                var strLog = $"NG get ResponseHome.";
                Debug.LogError(strLog);
                // Raised here because SetList won't run; otherwise IsUpdateOk would keep
                // Initialize waiting.
                updateOK = true;
            }
        }

        void OnBackButtoClicked()
        {
            SoundConfigure.Play(SeId.ID_00002_CANCEL);
            CalbeTia.Manager.SceneSystemManager.ChangeScene(SceneID.HOME);
        }

        IEnumerator PlayFavoriteHotokeVoice()
        {
            // The partner's sound bundle is downloaded before its archive voice is played.
            var hotoke_id = SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id;
            yield return AssetBundleManager.DownloadAssetBundles(new[] { AssetbundleID.CHARACTER_SOUNDS(hotoke_id) });
            SoundManager.Play(SoundConfigure.GetCommonVoiceId(hotoke_id, VoiceId.ID_07401_ARCHIVE));
        }

        IEnumerator SetList()
        {
            //ホトケのAssetbundleを読み込む
            string[] hotokeCommonAseetBundleList = new string[] { };
            // One common bundle per album character, e.g. three characters give three bundle ids,
            // all downloaded before any icon is set.
            hotokeCommonAseetBundleList = hotokeCommonAseetBundleList.Concat(hotokelist.Select(each => AssetbundleID.CHARACTER_COMMON(each.master.hotoke_id))).ToArray();
            yield return AssetBundleManager.DownloadAssetBundles(hotokeCommonAseetBundleList);

            //プレイヤーがホトケを持っているか
            var user_hotoke_ids = SingletonObject<GameData>.Instance.hotoke.Select(a => a.hotoke_id).ToList();
            var user_album_hotoke_ids = hotokelist.Select(a => a.master.hotoke_id).ToList();
            // Loops over a separate id list, so removing from hotokelist doesn't disturb the
            // iteration; each id the player lacks removes its first match.
            foreach (var user_album_hotoke_id in user_album_hotoke_ids)
            {
                if (user_hotoke_ids.Contains(user_album_hotoke_id) == false)
                {
                    var target = hotokelist.Find(a => a.master.hotoke_id == user_album_hotoke_id);
                    hotokelist.Remove(target);
                }
            }

            // The character view also receives equiplist alongside the characters.
            AlbumView.hotokeListController.hotokeListViewController.SetIcon(hotokelist, equiplist);
            AlbumView.enemyListController.enemyListViewController.SetIcon(enemylist);
            AlbumView.equipListController.equipListViewController.SetIcon(equiplist);
            AlbumView.seatListController.seatListViewController.SetIcon(seatlist);
            AlbumView.memoirListController.SetList(scenelist, hotokelist);
            AlbumView.albumStillListController.SetList(scenelist, hotokelist);

            yield return null;

            updateOK = true;
        }
    }
}
