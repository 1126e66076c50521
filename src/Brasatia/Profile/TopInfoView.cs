/*
 * Holds the inspector references for the profile's top panel: texts, title images with their unset
 * placeholders, edit and copy buttons, and the portrait. The popup fields come in pairs, a prefab
 * that TopInfoController instantiates and a slot holding the live instance it later destroys.
 */
using Brasatia.Common;
using Brasatia.Profile;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Profile
{
    public class TopInfoView : MonoBehaviour
    {
        public Text playerName;
        public Text level;
        public Text birthday;
        public Text userId;
        public Text selfIntroduction;
        public TitleImage mainTitle;
        public TitleImage subTitle;

        public GameObject mainTitleUnset;
        public GameObject subTitleUnset;

        public EditPlayerNamePopup playerNameChangePopup;
        public CommonPopup PlayerNameChangeCompletePopupPref;
        public CommonPopup PlayerNameChangeCompletePopup;
        public EditPlayerNamePopup playerNameChangePopupPref;
        public EditSelfIntoroductionPopup editSelfIntroductionPopupPref;
        public EditSelfIntoroductionPopup editSelfIntroductionPopup;

        public Button editNameButton;
        public Button copyButton;
        public Button displayBirthdayButton;
        public Button editIntrodutionButton;

        public HotokePortraitImage portraitImage;
    }
}
