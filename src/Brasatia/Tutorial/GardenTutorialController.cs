/*
 * Runs the garden-screen tutorial in three stages, furniture, garden party and linden, chosen by
 * GardenTutorialStart from the first uncleared flag. Each stage highlights buttons one at a time
 * through the base class's SetButton with Take(1) subscriptions, so each step is wired only after
 * the previous click. The furniture stage ends through gardenAPIManager's callback and the
 * garden-party stage after updating its flag, and both then call GardenTutorialStart again. The
 * linden stage ends by destroying this object and changing to the garden scene. While furniture is
 * being placed, this object is deactivated and then reactivated on confirm.
 */
using CalbeTia;
using CalbeTia.Manager;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Brasatia;
using Brasatia.Garden;
using Brasatia.Garden.Furniture;
using Brasatia.Protocol.Garden;
using Brasatia.Protocol.Tutorial.Furniture;
using Brasatia.Protocol.Tutorial.Gardenparty;
using Brasatia.Protocol.Tutorial.Linden;
using System;
using System.Collections;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using static Brasatia.Tutorial.TutorialControllerBase;

namespace Brasatia.Tutorial
{
    public class GardenTutorialController : TutorialControllerBase
    {
        public UnityEngine.UI.Button lindenButton;
        public GardenController controller;
        public UnityEngine.UI.Button editLayoutButton;
        public UnityEngine.UI.Button honzonButton;
        public UnityEngine.UI.Button furnitureListButton;
        public FurnitureInventoryView furnitureInventoryView;
        public FurniturePlacementView furniturePlacementView;
        public GardenModel model;

        public GardenAPIManager gardenAPIManager;
        public HonzonSettingView honzonSettingView;

        /// <summary>
        /// The furniture stage waits for this ID to appear in the inventory list and guides the
        /// player to place that item.
        /// </summary>
        private const int TUTORIAL_FURNITURE_ID = 62;

        private const int GARDEN_TUTORIAL_SCENE_ID_1 = 1001;
        private const int GARDEN_TUTORIAL_SCENE_ID_2 = 1002;
        private const int GARDEN_TUTORIAL_SCENE_ID_3 = 1003;
        private const int GARDEN_TUTORIAL_SCENE_ID_4 = 1004;

        /// <summary>
        /// No asset bundles are requested for this tutorial.
        /// </summary>
        protected override string[] GetRequiredAssetBundles()
        {
            return new string[] {};
        }

        /// <summary>
        /// Keeps the hand cursor hidden until a stage points it at something.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            handCursor.SetActive(false);
            yield return null;
        }

        protected override void Release() { }

        /// <summary>
        /// When all three flags are cleared nothing is started. The later two stages first reset
        /// the view mode to GARDEN_TOP and show the menu, because they are reached again after the
        /// earlier stage's screens.
        /// </summary>
        public void GardenTutorialStart()
        {
            //（初回家具説明）
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.FURNITURE))
            {
                StartCoroutine(Wait(0.5f, delegate ()
                {
                    StartCoroutine(CreateAdv(GARDEN_TUTORIAL_SCENE_ID_1, ActiveEditLayoutButton));
                }));
            }
            //（初回花園仏説明）
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.GARDEN_PARTY))
            {
                controller.currentViewModeType = GardenController.ViewModeType.GARDEN_TOP;
                controller.showMenuUI();
                StartCoroutine(Wait(0.5f, delegate ()
                {
                    StartCoroutine(CreateAdv(GARDEN_TUTORIAL_SCENE_ID_2, ActiveHonzonButton));
                }));
            }
            //（初回りんご説明）
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.LINDEN))
            {
                controller.currentViewModeType = GardenController.ViewModeType.GARDEN_TOP;
                controller.showMenuUI();
                StartCoroutine(Wait(0.5f, delegate ()
                {
                    ActiveLindenButton();
                }));
            }
        }

        private void ActiveHonzonButton()
        {
            bg.SetActive(true);

            //1.できたら花園仏ボタンクリック
            ButtonExtension.SetPlaySE(honzonButton, SeId.ID_00001_CONFIRM);
            SetButton(honzonButton, true, false).OnClickAsObservable().Take(1).Subscribe(a =>
            {
                //2.できたら仏をドラッグする誘導
                Button slotButton = SetButton(honzonSettingView.hotokeSlotController.hotokeSlots[0].gameObject, true, false);

                // A second button over party set area 0 is created and disabled, so it only marks
                // the target. The slot button's transition is turned off so it shows no press
                // state.
                Button dummyBtn = SetButton(honzonSettingView.partySetAreaList[0].gameObject, false, true);
                dummyBtn.enabled = false;
                slotButton.transition = Selectable.Transition.None;

                //3.できたら代わりのボタンをクリックさせる
                slotButton.OnClickAsObservable().Take(1).Subscribe(b =>
                {
                    Destroy(dummyBtn.gameObject);

                    Button btn = SetButton(honzonSettingView.hotokeViewItemList[0], true, true);
                    // Instead of a click subscription, the icon's OnClick delegate is replaced, so
                    // tapping it calls ActiveHonzonConfirmButton with this button.
                    btn.GetComponent<GardenHotokeIcon>().OnClick = () => { ActiveHonzonConfirmButton(btn.gameObject); };
                });
            }).AddTo(this);
        }

        private void ActiveHonzonConfirmButton(GameObject hotokeListBtn)
        {
            // Assigns list entry 0's hotoke directly through TryAssign, then destroys the
            // highlighted list button that was passed in.
            honzonSettingView.TryAssign(honzonSettingView.hotokeViewItemList[0].GetComponent<GardenHotokeIcon>().currentHotokeData);
            Destroy(hotokeListBtn);

            //4.できたら仏一覧で選択をクリック
            Button buttonConfirm = honzonSettingView.buttonConfirm;
            SetButton(buttonConfirm, true, true).OnClickAsObservable().Take(1).Subscribe(__ =>
            {
                RequestTutorialGardenparty req = new RequestTutorialGardenparty();
                // Sends a flag value of 1 << 14, which is 16384.
                req.flag = 1 << 14;
                Protocol_TutorialGardenparty.Send(req, delegate (CalbeTia.CommunicationProtocol.ResponseCommon<ResponseTutorialGardenparty> res)
                {
                    //一時所持として使っているものをクリア
                    model.gardenData.party.Clear();
                    // Rebuilds model.gardenData.party from tempSlotData as new ResponseGardenParty
                    // objects that carry only slot_id and hotoke_id.
                    foreach (ResponseGardenParty data in honzonSettingView.tempSlotData)
                    {
                        ResponseGardenParty setData = new ResponseGardenParty();
                        setData.slot_id = data.slot_id;
                        setData.hotoke_id = data.hotoke_id;
                        model.gardenData.party.Add(setData);
                    }
                    SoundConfigure.Play(SeId.ID_00001_CONFIRM);
                    controller.honzonSettingView.gameObject.SetActive(false);
                    controller.currentViewModeType = GardenController.ViewModeType.GARDEN_TOP;
                    controller.showMenuUI();

                    // GardenTutorialStart runs only after the GARDEN_PARTY flag update, so its
                    // checks can move on to the linden stage.
                    GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.GARDEN_PARTY);
                    handCursor.SetActive(false);
                    bg.SetActive(false);
                    GardenTutorialStart();
                });
            }).AddTo(this);
        }

        private void ActiveLindenButton()
        {
            StartCoroutine(CreateAdv(GARDEN_TUTORIAL_SCENE_ID_3, delegate ()
            {
                // Converts the linden's world position to floor-grid coordinates, truncates them
                // to int in the model, and moves the camera there before the button appears.
                Vector3 linden = controller.WorldToFloorGrid(controller.lindenObj.transform.position.x, controller.lindenObj.transform.position.y);
                model.setPosX = (int)linden.x;
                model.setPosY = (int)linden.y;
                controller.MoveCameraByGrid(model.setPosX, model.setPosY, controller.lindenObj);

                lindenButton.gameObject.SetActive(true);
                // The linden button is placed at a fixed local position, and the hand cursor is
                // set on its RectTransform.
                lindenButton.gameObject.transform.localPosition = new Vector3(3.0f, 46.0f, 0.0f);
                SetHandCursor(lindenButton.GetComponent<RectTransform>());

                lindenButton.OnClickAsObservable().Take(1).Subscribe(_ =>
                {
                    RequestTutorialLinden req = new RequestTutorialLinden();
                    // Sends a flag value of 1 << 15, which is 32768. The button is hidden at once,
                    // so it cannot be tapped a second time while the request is pending.
                    req.flag = 1 << 15;
                    lindenButton.gameObject.SetActive(false);
                    Protocol_TutorialLinden.Send(req, delegate (CalbeTia.CommunicationProtocol.ResponseCommon<ResponseTutorialLinden> res)
                    {
                        Spine.Unity.SkeletonAnimation skeleton = controller.lindenObj.GetComponent<Spine.Unity.SkeletonAnimation>();
                        // Plays the linden's tap animation and waits 1.5 seconds before the
                        // closing scene.
                        Brasatia.Garden.Linden.SetLindenAnimation(skeleton, "02_tap");

                        StartCoroutine(Wait(1.5f, delegate ()
                        {
                            handCursor.SetActive(false);
                            StartCoroutine(CreateAdv(GARDEN_TUTORIAL_SCENE_ID_4, delegate ()
                            {
                                StartCoroutine(Wait(0.5f, delegate ()
                                {
                                    // All three calls run in the same callback: destroy this
                                    // object, change to the garden scene and update the LINDEN
                                    // flag.
                                    Destroy(this.gameObject);
                                    SceneSystemManager.ChangeScene(SceneID.GARDEN);
                                    GameData.UpdateUserTutorialFlag(Consts.TutorialProgress.LINDEN);
                                }));
                            }));
                        }));
                    });
                });
            }, true));
        }

        /// <summary>
        /// Two guided clicks, first the edit-layout button and then the furniture-list button,
        /// before polling for the tutorial item.
        /// </summary>
        private void ActiveEditLayoutButton()
        {
            bg.SetActive(true);

            ButtonExtension.SetPlaySE(editLayoutButton, SeId.ID_00001_CONFIRM);
            ButtonExtension.SetPlaySE(furnitureListButton, SeId.ID_00001_CONFIRM);

            SetButton(editLayoutButton, true, false).OnClickAsObservable().Take(1).Subscribe(a =>
            {
                SetButton(furnitureListButton, true, false).OnClickAsObservable().Take(1).Subscribe(b =>
                {
                    StartCoroutine(FindFurnitureList());
                });
            }).AddTo(this);
        }

        /// <summary>
        /// Skips a frame, then polls until the inventory list holds an item with
        /// TUTORIAL_FURNITURE_ID. It then waits until that item is active and its detail view
        /// carries a FurnitureListItemInventoryView, whose placement button is guided next.
        /// </summary>
        private IEnumerator FindFurnitureList()
        {
            yield return null;

            while (furnitureInventoryView.currentInventoryPrefabList == null ||
                furnitureInventoryView.currentInventoryPrefabList.Count((a) => a.GetComponent<FurnitureListItemView>().furnitureData.furnitureId == TUTORIAL_FURNITURE_ID) == 0)
            {
                yield return null;
            }

            FurnitureListItemView target = furnitureInventoryView.currentInventoryPrefabList.Find((a) => a.GetComponent<FurnitureListItemView>().furnitureData.furnitureId == TUTORIAL_FURNITURE_ID).GetComponent<FurnitureListItemView>();

            while (!target.gameObject.activeInHierarchy || target.detailView == null || target.detailView.GetComponent<FurnitureListItemInventoryView>() == null)
            {
                yield return null;
            }

            Button placementButton = target.detailView.GetComponent<FurnitureListItemInventoryView>().placementButton;
            SetButton(placementButton, true, false).OnClickAsObservable().Take(1).Subscribe(a =>
            {
                // Removes the confirm button's script-added listeners before subscribing. The
                // first confirm then reactivates this object and sends the furniture tutorial
                // request, with GardenTutorialStart as its callback.
                furniturePlacementView.confirmButton.onClick.RemoveAllListeners();
                furniturePlacementView.confirmButton.OnClickAsObservable().Take(1).Subscribe(b =>
                {
                    gameObject.SetActive(true);
                    gardenAPIManager.SendTutorialFurniture(GardenTutorialStart);
                }).AddTo(this);
                handCursor.SetActive(false);
                bg.SetActive(false);
                // The object is deactivated while the player places the item. The confirm
                // subscription above still fires, because AddTo disposes it on destroy, not on
                // deactivation.
                gameObject.SetActive(false);
            }).AddTo(this);
        }
    }

}
