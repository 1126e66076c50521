/*
 * Guides the player through unlocking the first mandala square on the upgrade screen, and only
 * while the MANDALA flag is not cleared. The steps run as a chain of callbacks and coroutines:
 * scenario 1005, then the first hotoke icon and the list's confirm button. Next comes a wait for
 * the mandala board, scenario 1006, a hand cursor on the first circle, a wait for the zoom, square
 * 1 and the open button. The confirmation popup, the server request and the opening effect follow,
 * then scenario 1007. The controller then destroys itself and reloads the upgrade scene. Each
 * guided button is subscribed with Take(1), so it advances the chain only once.
 */
using System.Collections;
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Upgrade;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Tutorial {

    public class UpgradeTutorialController : TutorialControllerBase {

        public UpgradeModel model;
        public UpgradeController controller;

        /// <summary>
        /// Scenario ids passed to CreateAdv, one for each stage of the chain.
        /// </summary>
        const int UPGRADE_TUTORIAL_SCENE_ID_1 = 1005;
        const int UPGRADE_TUTORIAL_SCENE_ID_2 = 1006;
        const int UPGRADE_TUTORIAL_SCENE_ID_3 = 1007;

        public void UpgradeTutorialStart () {

            // Does nothing when MANDALA is already cleared.
            if (!GameData.CheckClearTutorialFlag (Consts.TutorialProgress.MANDALA)) {
                // Waits one second, then shows scenario 1005, whose completion runs
                // ActiveHotokeList.
                StartCoroutine (Wait (1f, delegate {
                    StartCoroutine (CreateAdv (UPGRADE_TUTORIAL_SCENE_ID_1, ActiveHotokeList, false));
                }));
            }
        }

        void ActiveHotokeList () {

            bg.SetActive (true);
            // Always the first icon in the list buffer, so the buffer must hold at least one
            // entry.
            var hotokeIcon = controller.view.hotokeListController.hotokeListView.hotokeIconBuffer [0].GetComponent<Button> ();
            SetButton(hotokeIcon,true,true)
                     .OnClickAsObservable()
                     .Take(1)
                     .Subscribe(_ => {
                // Calls the icon's own onClick, then guides the player to the list's confirm
                // button.
                hotokeIcon.onClick.Invoke();
                SetButton(controller.view.hotokeListController.hotokeListView.confrimButton,true,false)
                            .OnClickAsObservable()
                            .Take(1)
                            .Subscribe(__ => {
                    bg.SetActive(false);
                    StartCoroutine(FindMandalaBoard());
                    return;
                });
            });
        }

        IEnumerator FindMandalaBoard () {

            handCursor.SetActive (false);
            // Polls every frame until the board controller exists and reports Initialized.
            while (controller.view.mandalaBoardController == null || !controller.view.mandalaBoardController.Initialized) {
                yield return null;
            }

            StartCoroutine (Wait (1f, delegate {
                StartCoroutine (CreateAdv (UPGRADE_TUTORIAL_SCENE_ID_2, delegate {
                    bg.SetActive (true);
                    // Rotates the cursor 90°, mirrors it vertically and places it at (-180, 112)
                    // next to the first circle. Rotation and scale are set back to identity after
                    // the click, but the position is not.
                    handCursor.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (new Vector3 (0, 0, 90f));
                    handCursor.GetComponent<RectTransform> ().localScale = new Vector3 (1f, -1f, 1f);
                    handCursor.GetComponent<RectTransform> ().localPosition = new Vector3 (-180, 112f, 0f);
                    handCursor.SetActive (true);
                    SetButton(controller.view.mandalaBoardController.mandalaBoardView.mandalaCircleBuffer[0].GetComponent<Button>(), false, true)
                        .OnClickAsObservable()
                        .Take(1)
                        .Subscribe(_ => {
                            // Forwards the click to the real circle button, then waits for the
                            // board to zoom.
                            controller.view.mandalaBoardController.mandalaBoardView.mandalaCircleBuffer[0].GetComponent<Button>().onClick.Invoke();
                            bg.SetActive (false);
                            handCursor.SetActive (false);
                            handCursor.GetComponent<RectTransform> ().localRotation = Quaternion.Euler (new Vector3 (0, 0, 0f));
                            handCursor.GetComponent<RectTransform> ().localScale = new Vector3 (1f, 1f, 1f);

                            StartCoroutine (FindEnlargedMandalaBoard ());
                        });
                }, false));
                
            }));
        }

        IEnumerator FindEnlargedMandalaBoard () {

            // Polls until the board's x scale equals exactly 1f.
            while (controller.view.mandalaBoardController.mandalaBoardView.mandalaScalingManager.board.GetComponent<RectTransform> ().localScale.x != 1f) {
                yield return null;
            }

            bg.SetActive (true);
            // Square 1 of circle 0 comes first, then OpenSquareButton. AddTo(this) disposes the
            // outer subscription when this component is destroyed.
            SetButton(controller.view.mandalaBoardController.mandalaBoardView.mandalaCircleBuffer[0].GetManadalaSquare(1).button, true, false)
                .OnClickAsObservable()
                .Take(1)
                .Subscribe(_ => {
                    SetButton(controller.view.mandalaBoardController.mandalaBoardView.OpenSquareButton, true, false)
                        .OnClickAsObservable()
                        .Take(1)
                        .Subscribe(__ => {
                        StartCoroutine(FindMandalaOpenConfrimPopup());
                    });
                })
                .AddTo(this);
        }

        IEnumerator FindMandalaOpenConfrimPopup () {

            // Waits until the confirmation popup exists, has its confirm button and is
            // Initialized.
            while (controller.view.mandalaBoardController.mandalaBoardView.mandalaOpenConfrimPopup == null || controller.view.mandalaBoardController.mandalaBoardView.mandalaOpenConfrimPopup.confrimButton == null||!controller.view.mandalaBoardController.mandalaBoardView.mandalaOpenConfrimPopup.Initialized) {
                yield return null;
            }

            SetButton(controller.view.mandalaBoardController.mandalaBoardView.mandalaOpenConfrimPopup.confrimButton, true, true)
                .OnClickAsObservable()
                .Take(1)
                .Subscribe(_ => {
                    // SendTutorialMandalaOpen starts only from the request's completion callback.
                    model.SendProtocolTutorialMandala(delegate {
                    StartCoroutine(SendTutorialMandalaOpen());
                });
            });
        }

        IEnumerator SendTutorialMandalaOpen () {

            // Removes the popup and the guides, then waits for the opening effect to finish before
            // the final scenario.
            Destroy (controller.view.mandalaBoardController.mandalaBoardView.mandalaOpenConfrimPopup.gameObject);
            bg.SetActive (false);
            handCursor.SetActive (false);

            yield return StartCoroutine (controller.view.mandalaBoardController.PlayKaichoEffect ());

            StartCoroutine (Wait (0.5f, delegate { // 進化可能EFが少し伸びているのでwait
                StartCoroutine (CreateAdv (UPGRADE_TUTORIAL_SCENE_ID_3, delegate {
                    // Destroys this tutorial object before switching to the UPGRADE scene.
                    Destroy (gameObject);
                    SceneSystemManager.ChangeScene (SceneID.UPGRADE);
                }, false));
            }));
        }
    }
}
