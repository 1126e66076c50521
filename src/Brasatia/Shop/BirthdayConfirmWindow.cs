/*
 * Shows a confirmation panel for a birthday given as a yyyyMMdd string, then, on "yes", sends it
 * through ShopModel and switches to a decision panel. Initialize must run first, because it
 * creates the model, fills both date labels and wires every button. Close and cancel on the
 * confirmation panel only destroy this window. Both buttons on the decision panel also destroy the
 * BirthdayRegistrationWindow found in the scene.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    public class BirthdayConfirmWindow : MonoBehaviour
    {
        public Button confirmCloseButton;
        public Button confirmCancelButton;
        public Button confirmDecisionButton;
        public Text confirmBirthdayText;
        public Button decisionCloseButton;
        public Text decisionBirthdayText;
        public Button decisionCloseBigButton;

        public GameObject confirmWindow;
        public GameObject decisionWindow;
        public GameObject registWindow;

        public ShopModel model;
        private System.DateTime dateBirth;

        /// <summary>
        /// The birthday must be exactly yyyyMMdd. Otherwise ParseExact throws FormatException,
        /// which is rethrown, so no listener is attached and neither panel is switched.
        /// </summary>
        public void Initialize(string birthday)
        {
            model = new ShopModel();

            //リビルド出来たかのチェック、失敗してたらエラー吐く
            try { dateBirth = System.DateTime.ParseExact(birthday, "yyyyMMdd", null); }
            catch (System.FormatException e) { throw e; }

            // For example, "19990105" parses and is shown as "1999/01/05" on both panels.
            string dateText = string.Format("{0:D4}/{1:D2}/{2:D2}", dateBirth.Year, dateBirth.Month, dateBirth.Day);
            confirmBirthdayText.text = dateText;
            decisionBirthdayText.text = dateText;
            //ここから各ボタンの挙動記載
            //確認画面　×
            confirmCloseButton.onClick.AddListener(() =>
            {
                Destroy(this.gameObject);
            });
            //　確認画面　修正
            confirmCancelButton.onClick.AddListener(() =>
            {
                Destroy(this.gameObject);
            });

            //確認画面　はい
            confirmDecisionButton.onClick.AddListener(() =>
            {
                // The raw yyyyMMdd string is sent, not the parsed dateBirth.
                StartCoroutine(decideBirthdayData(birthday));
            });

            //決定画面　×
            decisionCloseButton.onClick.AddListener(() =>
            {
                Destroy(this.gameObject);
                // Uses the first BirthdayRegistrationWindow in the scene, so the whole
                // registration flow closes together with this window.
                var reg = FindObjectOfType<BirthdayRegistrationWindow>();
                Destroy(reg.gameObject);
            });
            //　決定画面　OKボタン
            decisionCloseBigButton.onClick.AddListener(() =>
            {
                Destroy(this.gameObject);
                var reg = FindObjectOfType<BirthdayRegistrationWindow>();
                Destroy(reg.gameObject);
            });
            decisionWindow.SetActive(false);
            confirmWindow.SetActive(true);
        }


        public System.Collections.IEnumerator decideBirthdayData(string dateText)
        {
            // The stored birthday and the panel switch wait until SendBirthDayInfo has finished.
            yield return StartCoroutine(model.SendBirthDayInfo(dateText));
            // Stores DateTime.ToString() of the date, not the yyyyMMdd input;
            // ProductItemView.PaymentConfirm checks this field against an empty string.
            GameData.Instance.responseHomeFirst.user.birthday = System.DateTime.ParseExact(dateText, "yyyyMMdd", null).ToString();
            decisionWindow.SetActive(true);
            confirmWindow.SetActive(false);
        }

        private void ShowRegistWindow(string text)
        {
            // Replaces this window with a fresh registration window initialised with text and
            // brought to the front.
            BirthdayRegistrationWindow regist = Instantiate(registWindow).GetComponent<BirthdayRegistrationWindow>();
            regist.Initialize(text);
            Destroy(this.gameObject);
            CalbeTia.Manager.HeaderManager.SetFrontUI(regist.gameObject);
        }
    }
}
