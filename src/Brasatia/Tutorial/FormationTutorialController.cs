/*
 * Drives the formation-screen tutorial as a chain of one-shot button waits. FormationTutorialStart
 * checks the formation, equip and seat tutorial flags in that order and starts the first stage
 * whose flag is not cleared; when all three are cleared it plays a closing scene and changes to
 * the tutorial scene. Each step highlights one control through the base class's SetButton and
 * subscribes with Take(1), so the next step is wired only after the previous click. Coroutines
 * poll until list views that open later exist. The formation and seat stages call
 * FormationTutorialStart again when done, while the equip stage reloads the formation scene.
 */
using CalbeTia;
using CalbeTia.Manager;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Consts;
using static Brasatia.Tutorial.TutorialControllerBase;

namespace Brasatia.Tutorial
{
    public class FormationTutorialController : TutorialControllerBase
    {
        /// <summary>
        /// Used only to send the party-organize request at the end of the formation stage.
        /// </summary>
        public Brasatia.Formation.FormationModel model;
        /// <summary>
        /// Every step reaches the party view, the hotoke list and the equip and seat list
        /// controllers through this; those child controllers can be null until opened, which is why
        /// the Find coroutines poll for them.
        /// </summary>
        public Brasatia.Formation.FormationController controller;

        /// <summary>
        /// Scene IDs handed to CreateAdv: the first opens the formation stage, the second the equip
        /// stage, the third the closing step once every flag is cleared.
        /// </summary>
        private const int FORMATION_TUTORIAL_SCENE_ID_1 = 1008;
        private const int FORMATION_TUTORIAL_SCENE_ID_2 = 1009;
        private const int FORMATION_TUTORIAL_SCENE_ID_3 = 1010;

        /// <summary>
        /// Each call reads the flags afresh. For example, with FORMATION cleared and EQUIP not, it
        /// waits 1 second, plays scene 1009 and then guides the player to the display-change
        /// button, whose first click runs ActiveEquipSlotHolder.
        /// </summary>
        public void FormationTutorialStart()
        {
            //（初回フォーメーション説明）
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.FORMATION))
            {
                StartCoroutine(Wait(1.0f, delegate ()
                {
                    StartCoroutine(CreateAdv(FORMATION_TUTORIAL_SCENE_ID_1, delegate ()
                    {
                        ActiveHotokeSlot(1);
                    }));
                }));
            }
            //（初回装備説明）
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.EQUIP))
            {
                StartCoroutine(Wait(1.0f, delegate ()
                {
                    StartCoroutine(CreateAdv(FORMATION_TUTORIAL_SCENE_ID_2, delegate ()
                    {
                        ActiveDisplayChangeButton(ActiveEquipSlotHolder);
                    }));
                }));
            }
            //（初回座席説明）
            else if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.SEAT))
            {
                // The seat stage plays no scene first and uses a shorter 0.5 second wait.
                StartCoroutine(Wait(0.5f, delegate ()
                {
                    ActiveDisplayChangeButton(ActiveHotokeSeatHolder);
                }));
            }
            //（初回使用確認）
            else
            {
                // No button is guided in the closing step, so the hand cursor is hidden before the
                // scene plays.
                handCursor.gameObject.SetActive(false);
                StartCoroutine(CreateAdv(FORMATION_TUTORIAL_SCENE_ID_3, delegate ()
                {
                    SceneSystemManager.ChangeScene(SceneID.TUTORIAL);
                    Destroy(this.gameObject);
                }));
            }
        }


        //1.仏パーティーの仏ボックスをクリック
        private void ActiveHotokeSlot(int selectIndex)
        {
            // The formation stage targets party slot selectIndex, which is 1 when called from
            // FormationTutorialStart.
            bg.SetActive(true);
            handCursolPosition = HandCursolPosition.right;

            var empty = controller.formationView.partyViewController.partyView.partyMemberViewBuffer[selectIndex].empty;
            // SetButton on the slot's empty object returns a placeholder button. It is moved to
            // first sibling below, which draws it behind its siblings, and destroyed once the real
            // slot button is clicked.
            var dummyEmpty = SetButton(empty, false, true);

            //2.できたら仏一覧の仏をクリック
            SetButton(controller.formationView.partyViewController.partyView.partyMemberViewBuffer[selectIndex].topContens.GetComponent<Button>(), true, false).OnClickAsObservable()
                .Take(1).Subscribe(_ =>
                {
                    // Runs on the first click only. The hotoke list opens after this click, so
                    // FindHotokeList has to poll for it.
                    Destroy(dummyEmpty.gameObject);
                    StartCoroutine(FindHotokeList());
                });

            dummyEmpty.gameObject.transform.SetAsFirstSibling();
        }

        /// <summary>
        /// Waits until the change-party list exists, reports Initialized and has its first icon
        /// active in the hierarchy, then lets one more frame pass. It then guides to the first icon
        /// whose hotokeData.IsSetParty is 0.
        /// </summary>
        private IEnumerator FindHotokeList()
        {
            while (controller.formationView.partyViewController.partyView.changePartyHotokeList == null ||
                    !controller.formationView.partyViewController.partyView.changePartyHotokeList.Initialized ||
                    !controller.formationView.partyViewController.partyView.changePartyHotokeList.hotokeListView.hotokeIconBuffer[0].gameObject.activeInHierarchy)
            {
                yield return null;
            }

            yield return null;

            handCursolPosition = HandCursolPosition.top;

            Brasatia.Common.HotokeIcon hotokeIcon = controller.formationView.partyViewController.partyView.changePartyHotokeList.hotokeListView.hotokeIconBuffer
                .Find((Brasatia.Common.HotokeIcon each) =>
                {
                    return each.hotokeData.IsSetParty == 0;
                });

            //3.仏一覧の仏をクリック
            SetButton(hotokeIcon.GetComponent<Button>(), true, true).OnClickAsObservable()
                .Take(1).Subscribe(_ =>
                {
                    // Fires the icon's own onClick listeners after the guided click. The confirm
                    // handler below reads SelectHotoke, so this runs before the confirm button is
                    // wired.
                    hotokeIcon.GetComponent<Button>().onClick.Invoke();
                    //4.できたら仏一覧で選択をクリック
                    SetButton(controller.formationView.partyViewController.partyView.changePartyHotokeList.hotokeListView.confrimButton, true, true).OnClickAsObservable()
                        .Take(1).Subscribe(__ =>
                        {
                            handCursor.SetActive(false);

                            // Sends the current party number, the selected slot's ID and the
                            // chosen hotoke's ID. In the response callback the party view's
                            // handler runs first, then FormationTutorialStart checks the flags
                            // again.
                            model.SendProtocolPartyOrganize(
                                controller.formationView.partyViewController.partyView.GetCurrentSelectPartyNo(),
                                controller.formationView.partyViewController.selectSlot.slotID,
                                controller.formationView.partyViewController.partyView.changePartyHotokeList.SelectHotoke.data.hotoke_id,
                                delegate ()
                                {
                                    controller.formationView.partyViewController.ResponseProtocolPartyOrganize();
                                    FormationTutorialStart();
                                });

                        });

                });
        }

        /// <summary>
        /// Shared first step of the equip and seat stages: it guides to the display-change button
        /// and runs the given stage method on its first click. AddTo(this) disposes the
        /// subscription when this component is destroyed.
        /// </summary>
        private void ActiveDisplayChangeButton(UnityAction callback)
        {
            bg.SetActive(true);

            Button b = controller.formationView.partyViewController.partyView.displayChangeButton;
            handCursolPosition = HandCursolPosition.left;

            //1.できたら表示切り替え
            SetButton(b, true, false).OnClickAsObservable().Take(1).Subscribe(_ =>
            {
                callback();
            }).AddTo(this);
        }

        //2.できたら仏パーティーの装備ボックスをクリック
        private void ActiveEquipSlotHolder()
        {
            // Always targets party member 0, while the formation stage used slot 1.
            handCursolPosition = HandCursolPosition.right;

            SetButton(controller.formationView.partyViewController.partyView.partyMemberViewBuffer[0].equipSlotHolder.GetComponent<Button>(), true, false).OnClickAsObservable().Take(1).Subscribe(__ =>
            {
                StartCoroutine(FindEquipList());
            });
        }

        /// <summary>
        /// Polls until the equip list controller exists and holds exactly three slot icons, then
        /// waits one more frame. It then forces the grid layout to run, so icon positions are set
        /// before the cursor points at them.
        /// </summary>
        private IEnumerator FindEquipList()
        {
            while (controller.formationView.partyViewController.equipListViewController == null ||
                    controller.formationView.partyViewController.equipListViewController.equipListView.equipSlotIconBuffer.Count != 3)
            {
                yield return null;
            }
            yield return null;

            controller.formationView.partyViewController.equipListViewController.equipListView.equipSlotHolder.GetComponent<GridLayoutGroup>().SetLayoutHorizontal();
            controller.formationView.partyViewController.equipListViewController.equipListView.equipSlotHolder.GetComponent<GridLayoutGroup>().SetLayoutVertical();

            // 3.[漆塗りの食器]を着ける
            SetButton(controller.formationView.partyViewController.equipListViewController.equipListView.equipSlotIconBuffer[HotokeData.EquipSlotID.slotID_1].GetComponent<Button>(), true, true).OnClickAsObservable().Take(1).Subscribe(a =>
            {
                // The owned-equipment entry is found by the fixed EquipID 49, not by its position
                // in the list.
                Brasatia.Common.CommonEquipIconElement inventoryEquipIcon = controller.formationView.partyViewController.equipListViewController.equipListView.equipList.elementBuffer
                    .Find((Brasatia.Common.CommonEquipIconElement each) =>
                    {
                        return each.Data.EquipID == 49;
                    });

                // 4.所持リスト内の該当アイテムをクリック
                SetButton(inventoryEquipIcon.GetComponent<Button>(), true, true).OnClickAsObservable().Take(1).Subscribe(_ =>
                {
                    inventoryEquipIcon.GetComponent<Button>().onClick.Invoke();

                    // 5.アイテムが装備されたのを確認したら戻るボタンを押すように誘導
                    handCursolPosition = HandCursolPosition.top;
                    // This is subscribed before the decision button is highlighted. Closing the
                    // equip list by any path reloads the formation scene and destroys this
                    // controller, so this stage never calls FormationTutorialStart itself.
                    controller.formationView.partyViewController.equipListViewController.OnCloseView.Take(1).Subscribe(result =>
                        {
                            SceneSystemManager.ChangeScene(SceneID.FORMATION);
                            Destroy(this.gameObject);
                        });

                    // The returned button is not used, because the close event above drives what
                    // happens next.
                    SetButton(controller.formationView.partyViewController.equipListViewController.equipListView.decisionButton, true, false);
                });

            });
        }

        //3.できたら仏パーティーの座席ボックスをクリック
        private void ActiveHotokeSeatHolder()
        {
            bg.SetActive(true);
            handCursolPosition = HandCursolPosition.top;

            SetButton(controller.formationView.partyViewController.partyView.partyMemberViewBuffer[0].seatSlotHolderObj.GetComponent<Button>(), true, false).OnClickAsObservable().Take(1).Subscribe(__ =>
            {
                StartCoroutine(FindSeatListViewController());
            });
        }

        /// <summary>
        /// Same polling as FindEquipList, but on the seat list controller and its three seat slot
        /// icons.
        /// </summary>
        private IEnumerator FindSeatListViewController()
        {
            while (controller.formationView.partyViewController.seatListViewController == null ||
                   controller.formationView.partyViewController.seatListViewController.seatListView.seatSlotIconBuffer.Count != 3)
            {
                yield return null;
            }
            yield return null;

            controller.formationView.partyViewController.seatListViewController.seatListView.seatSlotHolder.GetComponent<GridLayoutGroup>().SetLayoutHorizontal();
            controller.formationView.partyViewController.seatListViewController.seatListView.seatSlotHolder.GetComponent<GridLayoutGroup>().SetLayoutVertical();

            // 4.[ずぶとん]を置く
            SetButton(controller.formationView.partyViewController.seatListViewController.seatListView.seatSlotIconBuffer[HotokeData.SeatSlotID.slotID_1].GetComponent<Button>(), true, true).OnClickAsObservable().Take(1).Subscribe(a =>
            {
                // Takes the first owned seat element by index, unlike the equip step, which
                // searches by ID.
                Brasatia.Common.CommonSeatIconElement inventorySeatIcon = controller.formationView.partyViewController.seatListViewController.seatListView.seatList.elementBuffer[0];
                // 5.所持リスト内の該当アイテムをクリック
                SetButton(inventorySeatIcon.GetComponent<Button>(), true, true).OnClickAsObservable().Take(1).Subscribe(_ =>
                {
                    inventorySeatIcon.GetComponent<Button>().onClick.Invoke();

                    // 6.アイテムが使用されたのを確認したら戻るボタンを押すように誘導
                    handCursolPosition = HandCursolPosition.top;
                    // Closing the seat list returns to FormationTutorialStart, which then chooses
                    // the next stage from the flags.
                    controller.formationView.partyViewController.seatListViewController.OnCloseView.Take(1).Subscribe(result =>
                    {
                        FormationTutorialStart();
                    });

                    SetButton(controller.formationView.partyViewController.seatListViewController.seatListView.decisionButton, true, false);
                });

            });
        }

    }

}
