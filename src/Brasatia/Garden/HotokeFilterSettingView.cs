/*
 * Backs a filter and sort dialog for the garden hotoke list. On confirm, the toggle states are
 * copied into a GardenHotokeFilterData. On cancel or close, the saved data is copied back onto the
 * toggles, so unconfirmed edits are thrown away; both paths hide the dialog and scroll it to the
 * top. IsMatchFilter tests an entry against the saved flags, and Sort orders a list by the saved
 * sort type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    public class HotokeFilterSettingView : ViewBase
    {
        public Button buttonAllOff;
        public Button buttonAllOn;
        public Button buttonCancel;
        public Button buttonClose;
        public Button buttonConfirm;

        /// <summary>
        /// Order matters here. SaveSetting turns a toggle's index into GardenHotokeSortType and
        /// ResetSetting turns the enum back into an index, so toggle i must stand for enum value i.
        /// </summary>
        [NamedArray(nameof(GardenHotokeSortType.LEVEL), nameof(GardenHotokeSortType.RARITY), nameof(GardenHotokeSortType.TOTAL_STATUS),
             nameof(GardenHotokeSortType.BATTLE_HP), nameof(GardenHotokeSortType.ATK_TOTAL), nameof(GardenHotokeSortType.DEF_TOTAL), nameof(GardenHotokeSortType.CRI_TOTAL),
             nameof(GardenHotokeSortType.CURRNT_PPLLUTION), nameof(GardenHotokeSortType.CREATED), nameof(GardenHotokeSortType.NAME),
             nameof(GardenHotokeSortType.ID), nameof(GardenHotokeSortType.BORAD))]
        public List<Toggle> sortTypeToggles = new List<Toggle>();

        /// <summary>
        /// Element and type toggles are saved and restored by position, and IsMatchFilter indexes
        /// them with 1-based master values, so toggle 0 matches element or type 1.
        /// </summary>
        [NamedArray(nameof(ElementType.EARTH), nameof(ElementType.WATER), nameof(ElementType.FIRE),
             nameof(ElementType.WIND) , nameof(ElementType.SKY))]
        public List<Toggle> elementTypeToggles = new List<Toggle>();

        [NamedArray(nameof(HotokeType.NYORAI), nameof(HotokeType.BOSATSU), nameof(HotokeType.MYOUOU),
             nameof(HotokeType.TEN))]
        public List<Toggle> hotokeTypeToggles = new List<Toggle>();

        public Toggle toggleInPartyMember;
        public Toggle toggleNotPartyMember;

        public Toggle toggleHaveJintu;
        public Toggle toggleNotHaveJintu;

        public Toggle toggleHaveJinza;
        public Toggle toggleNotHaveJinza;

        public ScrollRect scrollRect;

        /// <summary>
        /// A vertical normalized position of 1 is the top of a Unity ScrollRect.
        /// </summary>
        private const int INITIAL_SCROLL_POSITION = 1;

        public GardenHotokeFilterData filterData;


        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }
        protected override void Release()
        {
        }

        public void SaveSetting()
        {
            // Single requires exactly one sort toggle to be on; none or several throws
            // InvalidOperationException. The index of the toggle it finds is cast straight to the
            // enum.
            filterData.savedSortType = (GardenHotokeSortType)sortTypeToggles.IndexOf(sortTypeToggles.Single(a => a.isOn));
            // Saved as new lists of flags in toggle order, so later toggle changes do not alter
            // them.
            filterData.savedElementTypes = elementTypeToggles.Select(a => a.isOn).ToList();
            filterData.savedHotokeTypes = hotokeTypeToggles.Select(a => a.isOn).ToList();
            filterData.savedInPartyMemberIsOn = toggleInPartyMember.isOn;
            filterData.savedNotPartyMemberIsOn = toggleNotPartyMember.isOn;
            filterData.savedHaveJintuIsOn = toggleHaveJintu.isOn;
            filterData.savedNotHaveJintuIsOn = toggleNotHaveJintu.isOn;
            filterData.savedHaveJinzaIsOn = toggleHaveJinza.isOn;
            filterData.savedNotHaveJinzaIsOn = toggleNotHaveJinza.isOn;
        }

        public void ResetSetting()
        {
            int index = (int)filterData.savedSortType;
            for (var i = 0; i < sortTypeToggles.Count; i++)
            {
                sortTypeToggles[i].isOn = i == index;
            }

            // The saved lists need at least as many entries as there are toggles, since each
            // toggle reads its flag by the same index.
            for(var i = 0; i < elementTypeToggles.Count; i++)
            {
                elementTypeToggles[i].isOn = filterData.savedElementTypes[i];
            }

            for(var i = 0; i < hotokeTypeToggles.Count; i++)
            {
                hotokeTypeToggles[i].isOn = filterData.savedHotokeTypes[i];
            }

            toggleInPartyMember.isOn = filterData.savedInPartyMemberIsOn;
            toggleNotPartyMember.isOn = filterData.savedNotPartyMemberIsOn;

            toggleHaveJintu.isOn = filterData.savedHaveJintuIsOn;
            toggleNotHaveJintu.isOn = filterData.savedNotHaveJintuIsOn;

            toggleHaveJinza.isOn = filterData.savedHaveJinzaIsOn;
            toggleNotHaveJinza.isOn = filterData.savedNotHaveJinzaIsOn;
        }

        

        /// <summary>
        /// Gives every toggle the same select sound; the buttons get their sounds in Initialize.
        /// </summary>
        private void SettingSE()
        {
            for (var i = 0; i < sortTypeToggles.Count; i++)
            {
                sortTypeToggles[i].SetPlaySE(SeId.ID_00003_SELECT);
            }

            for (var i = 0; i < elementTypeToggles.Count; i++)
            {
                elementTypeToggles[i].SetPlaySE(SeId.ID_00003_SELECT);
            }

            for (var i = 0; i < hotokeTypeToggles.Count; i++)
            {
                hotokeTypeToggles[i].SetPlaySE(SeId.ID_00003_SELECT);
            }

            toggleInPartyMember.SetPlaySE(SeId.ID_00003_SELECT);
            toggleNotPartyMember.SetPlaySE(SeId.ID_00003_SELECT);
            
            toggleHaveJintu.SetPlaySE(SeId.ID_00003_SELECT);
            toggleNotHaveJintu.SetPlaySE(SeId.ID_00003_SELECT);
            
            toggleHaveJinza.SetPlaySE(SeId.ID_00003_SELECT);
            toggleNotHaveJinza.SetPlaySE(SeId.ID_00003_SELECT);

        }

        protected override IEnumerator Initialize()
        {
            // Each Initialize replaces filterData with a new object, so settings saved before it
            // are not kept.
            filterData = new GardenHotokeFilterData();

            buttonCancel.SetPlaySE(SeId.ID_00002_CANCEL);
            buttonCancel.onClick.AsObservable().Subscribe(_ =>
            {
                CancelSetting();
            });

            // Close behaves exactly like Cancel and discards unconfirmed edits.
            buttonClose.SetPlaySE(SeId.ID_00002_CANCEL);
            buttonClose.onClick.AsObservable().Subscribe(_ =>
            {
                CancelSetting();
            });

            buttonConfirm.SetPlaySE(SeId.ID_00001_CONFIRM);
            buttonConfirm.onClick.AsObservable().Subscribe(_ =>
            {
                ConfirmSetting();
            });

            buttonAllOn.SetPlaySE(SeId.ID_00003_SELECT);
            buttonAllOn.onClick.AsObservable().Subscribe(_ =>
            {
                SetAllFilter(true);
            });

            buttonAllOff.SetPlaySE(SeId.ID_00003_SELECT);
            buttonAllOff.onClick.AsObservable().Subscribe(_ =>
            {
                SetAllFilter(false);
            });

            SettingSE();
            yield return null;
        }

        public void InitScroll()
        {
            scrollRect.verticalNormalizedPosition = INITIAL_SCROLL_POSITION;
        }

        private void SetAllFilter(bool isOn)
        {
            // The sort toggles are left alone, which keeps exactly one of them on for SaveSetting.
            elementTypeToggles.ForEach(toggle => toggle.isOn = isOn);
            hotokeTypeToggles.ForEach(toggle => toggle.isOn = isOn);

            toggleInPartyMember.isOn = isOn;
            toggleNotPartyMember.isOn = isOn;

            toggleHaveJintu.isOn = isOn;
            toggleNotHaveJintu.isOn = isOn;

            toggleHaveJinza.isOn = isOn;
            toggleNotHaveJinza.isOn = isOn;
        }

        private void CancelSetting()
        {
            gameObject.SetActive(false);
            // The toggles are restored from the last saved state, so the next opening shows what
            // was last confirmed.
            ResetSetting();
            InitScroll();
        }

        private void ConfirmSetting()
        {
            gameObject.SetActive(false);
            // The current toggles become the saved state that IsMatchFilter and Sort read.
            SaveSetting();
            InitScroll();
        }

        public bool IsMatchFilter(GardenModel.HotokeViewData hotoke)
        {

            // element and type are used as 1-based indexes into the saved flag lists, so element 1
            // reads savedElementTypes[0].
            bool isElementMatched = filterData.savedElementTypes[hotoke.master.element - 1];
            bool isHotokeMatched  = filterData.savedHotokeTypes[hotoke.master.type - 1];
            
            // Each equip pair passes when its "have" toggle is on and the flag is SET_ON, or its
            // "not have" toggle is on and the flag is SET_OFF. With both toggles off no entry
            // passes; with both on, every entry whose flag is one of those two passes.
            bool isHaveJintu = filterData.savedHaveJintuIsOn && hotoke.hotokeData.IsZintuEquip == (int)SetFlag.SET_ON;
            bool isNotHaveJintu = filterData.savedNotHaveJintuIsOn && hotoke.hotokeData.IsZintuEquip == (int)SetFlag.SET_OFF;
            bool isJudgeJintuMatched = isHaveJintu || isNotHaveJintu;
            
            bool isHaveJinza = filterData.savedHaveJinzaIsOn && hotoke.hotokeData.IsSeatEquip == (int)SetFlag.SET_ON;
            bool isNotHaveJinza = filterData.savedNotHaveJinzaIsOn && hotoke.hotokeData.IsSeatEquip == (int)SetFlag.SET_OFF;
            bool isJudgeJinzaMatched = isHaveJinza || isNotHaveJinza;
            

            // An entry passes only when its element, its type and both equip groups all pass.
            return isElementMatched && isHotokeMatched && isJudgeJintuMatched && isJudgeJinzaMatched;
        }

        public void Sort(List<GardenModel.HotokeViewData> list, bool isAscend)
        {
            System.Func<GardenModel.HotokeViewData, GardenModel.HotokeViewData, int> comparisonImplement = null;
            // The comparer is chosen once from the saved sort type, and each case uses the Compare
            // overload that fits that field's type.
            switch (this.filterData.savedSortType)
            {
                case GardenHotokeSortType.LEVEL:
                    comparisonImplement = (current, next) => { return Compare(current.hotokeData.Level, next.hotokeData.Level, isAscend); };
                    break;
                case GardenHotokeSortType.RARITY:
                    comparisonImplement = (current, next) => { return Compare(current.master.rarity, next.master.rarity, isAscend); };
                    break;
                case GardenHotokeSortType.TOTAL_STATUS:
                    comparisonImplement = (current, next) => { return Compare(current.hotokeData.TotalStatus, next.hotokeData.TotalStatus, isAscend); };
                    break;
                case GardenHotokeSortType.BATTLE_HP:
                    comparisonImplement = (current, next) => { return Compare(current.hotokeData.BattleHP, next.hotokeData.BattleHP, isAscend); };
                    break;
                case GardenHotokeSortType.ATK_TOTAL:
                    comparisonImplement = (current, next) => { return Compare(current.hotokeData.AtkTotal, next.hotokeData.AtkTotal, isAscend); };
                    break;
                case GardenHotokeSortType.DEF_TOTAL:
                    comparisonImplement = (current, next) => { return Compare(current.hotokeData.DefTotal, next.hotokeData.DefTotal, isAscend); };
                    break;
                case GardenHotokeSortType.CRI_TOTAL:
                    comparisonImplement = (current, next) => { return Compare(current.hotokeData.CriTotal, next.hotokeData.CriTotal, isAscend); };
                    break;
                case GardenHotokeSortType.CURRNT_PPLLUTION:
                    comparisonImplement = (current, next) => { return Compare(current.hotokeData.CurrentPollution, next.hotokeData.CurrentPollution, isAscend); };
                    break;
                case GardenHotokeSortType.CREATED:
                    comparisonImplement = (current, next) => { return Compare(current.hotokeData.CreatedAt, next.hotokeData.CreatedAt, isAscend); };
                    break;
                case GardenHotokeSortType.NAME:
                    comparisonImplement = (current, next) => { return Compare(current.master.alias, next.master.alias, isAscend); };
                    break;
                case GardenHotokeSortType.ID:
                    comparisonImplement = (current, next) => { return Compare(current.master.hotoke_id, next.master.hotoke_id, isAscend); };
                    break;
                case GardenHotokeSortType.BORAD:
                    comparisonImplement = (current, next) => { return Compare(current.hotokeData.MandalaProgress, next.hotokeData.MandalaProgress, isAscend); };
                    break;
            }

            // List.Sort is not stable, so entries with equal keys may come out in any order.
            list.Sort((current, next) => { return comparisonImplement(current, next); });
        }

        private int Compare(int a, int b, bool isAscend)
        {
            // The sign of the result sets the order. Descending with a=5 and b=3 returns -2, so 5
            // comes before 3.
            return isAscend ? a - b : b - a;
        }

        private int Compare(long a, long b, bool isAscend)
        {
            long result = 0;
            if (isAscend)
            {
                result = a - b;
            }
            else
            {
                result = b - a;
            }
           

            // The long difference is folded to -1, 0 or 1 so it fits the int result. For example,
            // ascending with a=10 and b=3 gives 7 and returns 1.
            if (result > 0)
            {
                return 1;
            }
            else if (result < 0)
            {
                return -1;
            }

            return 0;
        }

        private int Compare(string a, string b, bool isAscend)
        {
            // Descending just swaps the arguments. string.Compare without options uses the current
            // culture's rules.
            return isAscend ? string.Compare(a, b) : string.Compare(b, a);
        }
    }
}
