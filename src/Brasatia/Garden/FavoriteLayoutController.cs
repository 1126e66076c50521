/*
 * Drives a dialog for saving to, or loading from, one favorite garden layout slot. A caller passes
 * the slot's response data to ShowDialog. It fills the title and update-time texts, enables the
 * load button only for a filled slot, switches between the save and load sub-views, and then
 * activates the dialog. Save and load clicks are only forwarded to the two UnityEvents, whose
 * listeners can read favoriteLayoutData to act on the slot. Cancel just hides the dialog.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UniRx;
using Brasatia.Protocol;
using CalbeTia.Object;
using Brasatia.Protocol.Garden.Layoutstart;
using System;

namespace Brasatia.Garden
{
    public class FavoriteLayoutController : MonoBehaviour
    {
        public UnityEvent OnClickSaveButton;

        public UnityEvent OnClickLoadButton;

        /// <summary>
        /// Layout id that marks a slot with nothing saved in it; ShowDialog compares against it to
        /// blank the time and disable loading.
        /// </summary>
        const int EMPTY_LAYOUT_DATA_ID = -1;

        /// <summary>
        /// Slot last passed to ShowDialog, kept so save and load listeners can tell which slot a
        /// click refers to.
        /// </summary>
        public ResponseGardenLayoutstartFavorites favoriteLayoutData;

        public GameObject saveViewObject;
        public GameObject loadViewObject;

        public Button buttonCancel;

        public Button buttonSave;

        public Button buttonLoad;

        public WebGLNativeInputField layoutTitleInput;

        public Text layoutTitleText;

        public Text timeText;

        // Start is called before the first frame update
        void Start()
        {
            buttonSave.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            buttonSave.onClick.AsObservable().Subscribe(_ =>
            {
                OnClickSaveButton.Invoke();
            });

            buttonLoad.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            buttonLoad.onClick.AsObservable().Subscribe(_ =>
            {
                OnClickLoadButton.Invoke();
            });

            buttonCancel.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            buttonCancel.onClick.AsObservable().Subscribe(_ =>
            {
                // Only hides the dialog; no event is raised, so listeners are not told about a
                // cancel.
                gameObject.SetActive(false);
            });
        }

        // Update is called once per frame
        void Update()
        {
        }

        public void ShowDialog(bool isSave, ResponseGardenLayoutstartFavorites setLayoutData)
        {
            if (setLayoutData.layout_id == EMPTY_LAYOUT_DATA_ID)
            {
                timeText.text = string.Empty;
                buttonLoad.interactable = false;
            }
            else
            {
                // updated_at is only parsed for a filled slot; the text shows minute precision as
                // year/month/day hour:minute.
                DateTime time = DateTime.Parse(setLayoutData.updated_at);
                timeText.text = time.ToString("yyyy/MM/dd HH:mm");
                buttonLoad.interactable = true;
            }

            favoriteLayoutData = setLayoutData;

            layoutTitleText.text = setLayoutData.title;
            // The input is cleared on every show, so text typed for an earlier slot never carries
            // into the next save.
            layoutTitleInput.text = string.Empty;

            // Exactly one of the two sub-views is left active, chosen by isSave.
            if (isSave)
            {
                saveViewObject.SetActive(true);
                loadViewObject.SetActive(false);
            }
            else
            {
                saveViewObject.SetActive(false);
                loadViewObject.SetActive(true);
            }

            gameObject.SetActive(true);
        }

        /// <summary>
        /// Creates the event lazily when the field is null, so a listener can always be added.
        /// </summary>
        public void AddListenerToSaveButtonClick(UnityAction action)
        {
            if (OnClickSaveButton == null)
            {
                OnClickSaveButton = new UnityEvent();
            }
            OnClickSaveButton.AddListener(action);
        }
        /// <summary>
        /// Does nothing when the event was never created.
        /// </summary>
        public void RemoveListenerFromSaveButtonlick(UnityAction action)
        {
            if (OnClickSaveButton != null)
            {
                OnClickSaveButton.RemoveListener(action);
            }
        }
        public void AddListenerToLoadButtonClick(UnityAction action)
        {
            if (OnClickLoadButton == null)
            {
                OnClickLoadButton = new UnityEvent();
            }
            OnClickLoadButton.AddListener(action);
        }
        public void RemoveListenerFromLoadButtonlick(UnityAction action)
        {
            if (OnClickLoadButton != null)
            {
                OnClickLoadButton.RemoveListener(action);
            }
        }

        void OnEnable()
        {
            Debug.Log("othercase onEnable");
        }

        void OnDisable()
        {
            Debug.Log("othercase onDisable");
        }
    }
}
