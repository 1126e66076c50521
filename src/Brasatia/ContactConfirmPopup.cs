/*
 * Creates a contact confirmation popup from a Resources prefab and wires its buttons: confirm
 * passes contactUrl to Application.OpenURL when set, and either button destroys the popup's
 * GameObject, so each instance is used once.
 */
using System.Collections;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia
{
    /// <summary>
    /// お問い合わせ確認ポップアップ。確認するとお問い合わせページを開く。
    /// </summary>
    public class ContactConfirmPopup : ViewBase
    {
        private const string PrefabName = "ContactConfirmPopup";

        [SerializeField]
        private string contactUrl;
        [SerializeField]
        private Button confirmButton;
        [SerializeField]
        private Button cancelButton;

        /// <summary>
        /// Null when the prefab is not in the build.
        /// </summary>
        public static ContactConfirmPopup CreatePopup()
        {
            var prefab = Resources.Load<ContactConfirmPopup>(PrefabName);
            // Checking the prefab first avoids calling Instantiate on null, which would throw.
            return prefab == null ? null : Instantiate(prefab);
        }

        public bool visible
        {
            // visible mirrors the object's own active flag, not whether its parents are active.
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }

        protected override IEnumerator Initialize()
        {
            confirmButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            confirmButton.onClick.AddListener(() =>
            {
                // An empty or unset contactUrl skips opening a page but still closes the popup.
                if (!string.IsNullOrEmpty(contactUrl))
                {
                    Application.OpenURL(contactUrl);
                }
                Destroy(gameObject);
            });
            cancelButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            cancelButton.onClick.AddListener(() => Destroy(gameObject));
            // Nothing here waits, so the coroutine ends on its first step.
            yield break;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield break;
        }

        protected override void Release()
        {
        }
    }
}
