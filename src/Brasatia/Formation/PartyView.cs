/*
 * Formation screen view whose Initialize coroutine assigns sound effects to its buttons,
 * initializes the party tab and creates the six member slot views. The member views are
 * instantiated under partyMemberViewHolder one frame at a time, and each gets a 1-based slotID and
 * is initialized before the next is created. GetCurrentSelectPartyNo turns the tab's zero-based
 * index into a party number, e.g. index 2 gives 3.
 */
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;

namespace Brasatia.Formation
{
    /// <summary>	
    /// 編成画面.	
    /// </summary>	
    public class PartyView : ViewBase
    {
        /// <summary>
        /// Sizes partyMemberViewBuffer and numbers the member slots 1 to MEMBER_SLOT_COUNT.
        /// </summary>
        private const int MEMBER_SLOT_COUNT = 6;

        public EquipListViewController equipListPrefab;

        public SeatListViewController seatListPrefab;

        // 編成タブで表示するメンバー情報.
        public PartyMemberView partyMemberViewPrefab;

        // メンバー情報の親オブジェクト.
        public Transform partyMemberViewHolder;

        public GameObject buttonBG;

        // メンバー編集画面/ソケット状態の切替ボタン.
        public Button displayChangeButton;

        public Button partyDetailButton;

        // assist button.
        public Button autoEquiqButton;
        public Button purifyButton;
        public Button removeAllEquipButton;
        public Button removeAllSeatButton;

        public Button partyNameChangeButton;

        public Button detailLeaderSkillButton;

        public TabController partyTab;

        public Text partyName;

        public GameObject partyNameChangePopupHolder;

        // リーダースキルの詳細を表示.
        public GameObject detailLeaderSkillHolder;

        public GameObject rootPartyMemgerView;

        // 編成名変更のポップアップ.
        public PartyNameChangePopup partyNameChangePopupPref;

        public ChangePartyHotokeList changePartyHotokeListPref;

        public GameObject changeHotokeListHolder;

        public PartySymbolImage partyIcon;

        public Text leaderSkillText;

        public TypeSymbolImage leaderSkillTypeSymbol;

        /// <summary>
        /// Initialize rebuilds this with one view per member slot, where index i holds slot i+1.
        /// </summary>
        public PartyMemberView[] partyMemberViewBuffer;

        public ChangePartyHotokeList changePartyHotokeList;

        public PurifyDialogController purifyDialogControllerPrefab;

        public Button returnButton;

        public EquipEffectInfoPopup equipInfoPopupPref;

        public MultiEquipPopup multiEquipPopupPref;

        public CommonPopup skillTypeInfoPopupPref;

        public CommonPopup skillTypeInfoPopup;

        /// <summary>	
        /// 編成タブで行われる処理.	
        /// </summary>	
        /// <returns>The initialize.</returns>	
        protected override IEnumerator Initialize()
        {
            // The display switch and the two remove-all buttons get the select sound; the other
            // buttons get the confirm sound.
            displayChangeButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            partyDetailButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            autoEquiqButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            removeAllEquipButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            removeAllSeatButton.SetPlaySE(CalbeTia.SeId.ID_00003_SELECT);
            purifyButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            detailLeaderSkillButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);
            partyNameChangeButton.SetPlaySE(CalbeTia.SeId.ID_00001_CONFIRM);

            // タブだけ最初にイニシャライズしておいて残りはリストで調整する.
            partyTab.Initialize();

            partyMemberViewBuffer = new PartyMemberView[MEMBER_SLOT_COUNT];
            for (int i = 0; i < MEMBER_SLOT_COUNT; i++)
            {
                partyMemberViewBuffer[i] = Instantiate(partyMemberViewPrefab, partyMemberViewHolder);
                partyMemberViewBuffer[i].slotID = i + 1;
                // PartyMemberView.Initialize builds the view's equip and seat slot views and
                // starts its pollution subscription, so it has to run before any member data is
                // set on the view.
                partyMemberViewBuffer[i].Initialize();
                // Yields after each member so the six instantiations are spread over separate
                // frames.
                yield return null;
            }

            yield return null;
        }

        /// <summary>	
        /// 編成ローカライズ.	
        /// </summary>	
        /// <returns>The initialize localizing UI.</returns>	
        protected override IEnumerator InitializeLocalizingUI()
        {
            // There is nothing to localize here, so the coroutine only yields once.
            yield return null;
        }

        /// <summary>	
        /// 編成タブ解放処理.	
        /// </summary>	
        protected override void Release()
        {
        }
        
        /// <summary>
        /// 現在の選択している編成Noを返す
        /// </summary>
        public int GetCurrentSelectPartyNo()
        {
            // PartyData.Sustain.party_idではないので注意
            return partyTab.CurrentSelectIndex + 1;
        }
    }
}
