/*
 * Runs the scenery screen. It loads the partner character's Live2D and voice bundles plus every
 * background bundle, starts the BGM, wires the view and back buttons, and asks the server for the
 * owned scenery list. When the list response arrives, its ids go to SceneryTabController, which
 * fills both tabs, and the set tab is shown. View mode hides the header, buttons and tabs until a
 * click on eventTrigger's object brings them back. PreInitialize fills charController.partnerID
 * from the home response, and the bundle list and character creation both read that id.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Brasatia.Common.Master;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Sound;
using CalbeTia.Manager;
using Brasatia.Protocol.Scenery.Set;
using Brasatia.Protocol.Scenery.List;
using UnityEngine.UI;
using UniRx;
using CalbeTia.MVC;
using UnityEngine.EventSystems;

namespace Brasatia.Scenery
{
    public class SceneryController : ControllerBase
    {
        [SerializeField]
        private GameObject Tabs;
        [SerializeField]
        private SceneryTabController sceneryTabController;
        [SerializeField]
        private Transform CharacterRoot;
        [SerializeField]
        private SceneryCharaController charController;
        [SerializeField]
        private Button ViewButton;
        [SerializeField]
        private Button BackButton;
        /// <summary>
        /// Scenery ids in the order the server returned them; null until the first successful list
        /// response.
        /// </summary>
        private List<int> sceneryIdList;
        public EventTrigger eventTrigger;
        
        /// <summary>
        /// Click entry that ends view mode; it is built once in Initialize, then added to
        /// eventTrigger by ViewModeOn and taken off again by ViewModeOff.
        /// </summary>
        private EventTrigger.Entry _eventEntry;
        
        private const int FIXED_ID = 35;

        protected override IEnumerator Initialize()
        {
            SoundManager.ChangeBGM(SoundConfigure.GetCommonBgmId(CalbeTia.BgmId.ID_00006_FORMATION));
            HeaderManager.controller.headerVisible = true;

            ViewButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            ViewButton.onClick.AddListener(OnViewButtonClicked);

            BackButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            BackButton.onClick.AddListener(OnBackButtonClicked);
            
            // The list request is asynchronous, so the character below is created without waiting
            // for the tabs to be filled.
            UpdateSceneryList();
            
            _eventEntry = new EventTrigger.Entry();
            _eventEntry.eventID = EventTriggerType.PointerClick;
            _eventEntry.callback.AddListener(ViewModeOff);

            yield return StartCoroutine(charController.CreateSceneryCharacter());

            yield return null;
        }

        protected override IEnumerator PreInitialize()
        {
            // Set before the base pre-initialization runs, because the bundle list and character
            // creation both use this partner id.
            charController.partnerID = GameData.Instance.responseHomeFirst.user.partner_id;
            
            return base.PreInitialize();
        }

        protected override void Release()
        {

        }

        //　アセットバンドルID
        protected override string[] GetRequiredAssetBundles()
        {
            // Bundle names are added in order: partner Live2D, partner voice, the id-0 background
            // when the user still has it, then one background per scenery master row. Ids are
            // zero-padded to five digits, so scenery 12 needs the background bundle for "00012".
            var list = new string[] {
                        AssetbundleID.CHARACTER_LIVE2D(
                            charController.partnerID
                            )
                     };
            list = list.Concat(new string[]{
                    SoundConfigure.GetCommonVoiceBundleName(charController.partnerID)
            }).ToArray();
            
            // user.scenery_id == 0はMasterにないため個別にセット
            // 0はデフォルトの背景に割り振っているので使わない
            if(GameData.Instance.responseHomeFirst.user.scenery_id == 0)
            {
                list = list.Concat(new string[]
                {
                    AssetbundleID.BACKGROUND(string.Format("{0:D5}", 0)),
                }).ToArray();
            }
            
            list = list.Concat(
                MasterDataManager.Data.Scenery
                    .Select(each =>
                        AssetbundleID.BACKGROUND(string.Format("{0:D5}", each.scenery_id))
                    )
            ).ToArray();

            return list;
        }
        public void UpdateSceneryList()
        {
            var param = new RequestSceneryList();
            Protocol_SceneryList.Send((param), (res) => {
                ScenerySelectListCallBack(res);
                }
                );
        }

        private void RenderSceneryList()
        {
            sceneryTabController.SetView(sceneryIdList.ToArray());
        }

        /// <summary>
        /// A null result is only logged: sceneryIdList keeps its previous value and the tabs are
        /// not refreshed.
        /// </summary>
        private void ScenerySelectListCallBack(ResponseCommon<ResponseSceneryList> res)
        {
            if (res.result == null)
            {
                Debug.LogError("NG get ResponseScenerySelectList.");
                return;
            }
            Debug.Log("Receive ok. res.result=" + JsonUtility.ToJson(res.result));

            sceneryIdList = new List<int>();
            
            foreach(var o in res.result.list)
            {
                sceneryIdList.Add(o.scenery_id);
            }
            
            RenderSceneryList();

            // Every successful refresh ends on the set tab, with the buy tab hidden.
            sceneryTabController.scenerySetTabActive();
        }

        private void OnViewButtonClicked()
        {
            ViewModeOn();
        }
        
        private void OnBackButtonClicked()
        {
            CalbeTia.Manager.SceneSystemManager.ChangeScene(CalbeTia.SceneID.HOME);
        }

        /// <summary>
        /// Hides the header, buttons and tabs and arms the click entry; the next click on
        /// eventTrigger's object runs ViewModeOff.
        /// </summary>
        private void ViewModeOn()
        {
            HeaderManager.controller.headerVisible = false;
            ViewButton.gameObject.SetActive(false);
            BackButton.gameObject.SetActive(false);
            Tabs.SetActive(false);
            
            eventTrigger.triggers.Add(_eventEntry);
        }
        
        private void ViewModeOff(BaseEventData data)
        {
            HeaderManager.controller.headerVisible = true;
            ViewButton.gameObject.SetActive(true);
            BackButton.gameObject.SetActive(true);
            Tabs.SetActive(true);
            
            // With the entry removed, later clicks do nothing until view mode is entered again.
            eventTrigger.triggers.Remove(_eventEntry);
        }
    }
}
