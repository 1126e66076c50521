/*
 * Filter settings panel that keeps two FurnitureFilterData objects, one for the shop and one for
 * the inventory, both created in Initialize. ShowView chooses one by ViewType, shows the matching
 * sort column, and copies the stored flags into the toggles. OnConfirm copies the toggles back
 * into the same object, while OnClose throws away unconfirmed edits by reloading the stored flags
 * into the toggles; both then scroll back to the top. Initialize must finish before ShowView,
 * OnClose or OnConfirm run, because until then the data objects may not exist. The All On and All
 * Off buttons only move toggles, so their effect is saved only by OnConfirm.
 */
using System;
using System.Collections;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureFilterSettingView : ViewBase
    {
        /// <summary>
        /// Chooses which filter data object is edited and which date sort column is visible.
        /// </summary>
        public enum ViewType
        {
            INVENTORY,
            SHOP
        }

        public Button buttonAllOff;
        public Button buttonAllOn;
        public Button buttonCancel;
        public Button buttonClose;
        public Button buttonConfirm;



        /// <summary>
        /// Containers for the sort radio buttons, switched on or off by SetDisplayRadioButton.
        /// </summary>
        public GameObject column1Get;
        public GameObject column2New;
        public GameObject column3Name;

        public Toggle radioBtnSort1Get; //Inventory only
        public Toggle radioBtnSort2New; //Shop only
        public Toggle radioBtnSort3Name;

        public Toggle motion1Exist;
        public Toggle motion2NotExist;

        public Toggle arrange1Living;
        public Toggle arrange2Garden;
        public Toggle arrange3Common;
        public Toggle arrange4Bath;
        public Toggle arrange5Background;


        /// <summary>
        /// SetIsOnCategory2Toggle writes this toggle, but IsOnCategory2FromToggle returns true for
        /// this category without reading it.
        /// </summary>
        public Toggle category2_0otherThanFloorRest;
        public Toggle category2_1desk;
        public Toggle category2_2chair;
        public Toggle category2_3storage;
        public Toggle category2_4electronics;
        public Toggle category2_5goods;
        public Toggle category2_6partition;
        public Toggle category2_7set;
        public Toggle category2_8bed;
        public Toggle category2_9largeItem;
        public Toggle category2_10butsugu;
        public Toggle category2_11garden;



        public ScrollRect scrollRect;
        /// <summary>
        /// In Unity, a verticalNormalizedPosition of 1 is the top of the ScrollRect.
        /// </summary>
        private const int INITIAL_SCROLL_POSITION = 1;

        /// <summary>
        /// Initialize replaces both with new instances, so any value set in the inspector is
        /// discarded.
        /// </summary>
        public FurnitureFilterData shopFilterData;
        public FurnitureFilterData invetoryFilterData;

        /// <summary>
        /// Set by ShowView; OnClose and OnConfirm use it to choose which data object to load or
        /// save.
        /// </summary>
        [NonSerialized] public ViewType viewType;

        // ------------------------------
        // ViewBase
        // ------------------------------

        /// <summary>UIのテキストの更新</summary>
        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        /// <summary>現在使われているリソースの開放</summary>
        protected override void Release()
        {
        }

        /// <summary>
        /// The two data objects differ only in their default sort: shop uses NEW_DATE and inventory
        /// uses RECIEVED_DATE, replacing the constructor's NAME.
        /// </summary>
        protected override IEnumerator Initialize()
        {
            shopFilterData = new FurnitureFilterData();
            shopFilterData.sortType = FurnitureListSortType.NEW_DATE;

            invetoryFilterData = new FurnitureFilterData();
            invetoryFilterData.sortType = FurnitureListSortType.RECIEVED_DATE;

            buttonAllOn.SetPlaySE(SeId.ID_00003_SELECT);
            buttonAllOn.onClick.AddListener(() => { SetAllFilter(true); });

            buttonAllOff.SetPlaySE(SeId.ID_00003_SELECT);
            buttonAllOff.onClick.AddListener(() => { SetAllFilter(false); });

            SettingSEButtonGroup();

            SettingSEArrangeToggle();
            SettingSECategoryToggle();


            yield return null;
        }


        public void InitScroll()
        {
            // Called after closing or confirming so that the panel opens at the top next time.
            this.scrollRect.verticalNormalizedPosition = INITIAL_SCROLL_POSITION;
        }

        public void ShowView(ViewType type)
        {
            gameObject.SetActive(true);
            viewType = type;
            // Column visibility is set before the data is loaded, so the radio button for the
            // stored sort type is already visible when it is turned on.
            SetDisplayRadioButton(viewType);
            SetFilterDataToUI(GetFilterDataFromFilterType(viewType));
        }

        public FurnitureFilterData GetFilterDataFromFilterType(ViewType type)
        {
            switch (type)
            {
                case ViewType.SHOP:
                    return shopFilterData;
                case ViewType.INVENTORY:
                    return invetoryFilterData;
                default:
                    // Any value other than SHOP or INVENTORY returns null, which ShowView would
                    // then pass on to SetFilterDataToUI.
                    return null;
            }
        }

        public void HideView()
        {
            gameObject.SetActive(false);
        }

        public void SetDisplayRadioButton(ViewType type)
        {
            bool isFurnitureInventoryProcessingType = (ViewType.INVENTORY == type);
            bool isShoppingType = (ViewType.SHOP == type);
            // True for both defined view types, so the name column is always visible. For example,
            // INVENTORY shows the get and name columns and hides the new column.
            bool displayNameSort = (ViewType.INVENTORY == type || ViewType.SHOP == type);

            column1Get.gameObject.SetActive(isFurnitureInventoryProcessingType);
            column2New.gameObject.SetActive(isShoppingType);
            column3Name.gameObject.SetActive(displayNameSort);
        }

        public FurnitureListSortType GetSortTypeFromRadioButtonGroup()
        {
            // Buttons are checked in the order get, new, name, and the first one that is on wins.
            // If none is on, the result is NAME.
            if (radioBtnSort1Get.isOn)
            {
                return FurnitureListSortType.RECIEVED_DATE;
            }
            else if (radioBtnSort2New.isOn)
            {
                return FurnitureListSortType.NEW_DATE;
            }
            else if (radioBtnSort3Name.isOn)
            {
                return FurnitureListSortType.NAME;
            }

            return FurnitureListSortType.NAME;
        }

        public void SetRadioButtonGroup(FurnitureListSortType sortType)
        {
            // Exactly one radio button ends up on for these three sort types; any other sort type
            // turns all three off.
            radioBtnSort1Get.isOn = (sortType == FurnitureListSortType.RECIEVED_DATE);
            radioBtnSort2New.isOn = (sortType == FurnitureListSortType.NEW_DATE);
            radioBtnSort3Name.isOn = (sortType == FurnitureListSortType.NAME);
        }


        public void SettingSEButtonGroup()
        {
            radioBtnSort1Get.SetPlaySE(SeId.ID_00003_SELECT);
            radioBtnSort2New.SetPlaySE(SeId.ID_00003_SELECT);
            radioBtnSort3Name.SetPlaySE(SeId.ID_00003_SELECT);
        }

        private void SettingSEArrangeToggle()
        {
            // Only these three arrangement toggles get the select sound; bath and background get
            // none here.
            arrange1Living.SetPlaySE(SeId.ID_00003_SELECT);
            arrange2Garden.SetPlaySE(SeId.ID_00003_SELECT);
            arrange3Common.SetPlaySE(SeId.ID_00003_SELECT);
        }

        private void SettingSECategoryToggle()
        {
            // The category toggles from desk to garden get the select sound; the rest-of-floor
            // toggle is not included.
            category2_1desk.SetPlaySE(SeId.ID_00003_SELECT);
            category2_2chair.SetPlaySE(SeId.ID_00003_SELECT);
            category2_3storage.SetPlaySE(SeId.ID_00003_SELECT);
            category2_4electronics.SetPlaySE(SeId.ID_00003_SELECT);
            category2_5goods.SetPlaySE(SeId.ID_00003_SELECT);
            category2_6partition.SetPlaySE(SeId.ID_00003_SELECT);
            category2_7set.SetPlaySE(SeId.ID_00003_SELECT);
            category2_8bed.SetPlaySE(SeId.ID_00003_SELECT);
            category2_9largeItem.SetPlaySE(SeId.ID_00003_SELECT);
            category2_10butsugu.SetPlaySE(SeId.ID_00003_SELECT);
            category2_11garden.SetPlaySE(SeId.ID_00003_SELECT);
        }


        public bool IsOnArrageFromToggle(FurnitureArrageType arrageType)
        {
            // Bath and background always read as true whatever their toggles show, and any other
            // value reads as false. As a result, a confirm after All Off still stores true for
            // those two.
            switch (arrageType)
            {
                case FurnitureArrageType.ARRANGE_LIVING:
                    return arrange1Living.isOn;
                case FurnitureArrageType.ARRANGE_GARDEN:
                    return arrange2Garden.isOn;
                case FurnitureArrageType.ARRANGE_COMMON_TO_LIVING_AND_GARDEN:
                    return arrange3Common.isOn;
                case FurnitureArrageType.ARRANGE_BATH:
                    return true;
                case FurnitureArrageType.ARRANGE_BACKGROUND:
                    return true;
                default:
                    return false;
            }

        }

        public bool IsOnArrangeFromFilterData(FurnitureArrageType arrageType, FurnitureFilterData filterData)
        {
            // Direct dictionary lookup; a type missing from curArrageFlags throws
            // KeyNotFoundException.
            return filterData.curArrageFlags[arrageType];
        }


        public void SetIsOnArrageToggle(FurnitureArrageType arrageType, bool isOn)
        {
            // Covers all five arrangement types, including bath and background, even though
            // reading them back ignores their toggles.
            switch (arrageType)
            {
                case FurnitureArrageType.ARRANGE_LIVING:
                    arrange1Living.isOn = isOn;
                    break;
                case FurnitureArrageType.ARRANGE_GARDEN:
                    arrange2Garden.isOn = isOn;
                    break;
                case FurnitureArrageType.ARRANGE_COMMON_TO_LIVING_AND_GARDEN:
                    arrange3Common.isOn = isOn;
                    break;
                case FurnitureArrageType.ARRANGE_BATH:
                    arrange4Bath.isOn = isOn;
                    break;
                case FurnitureArrageType.ARRANGE_BACKGROUND:
                    arrange5Background.isOn = isOn;
                    break;
                default:
                    break;
            }

        }

        public bool IsOnCategory2FromToggle(FurnitureCategory2 category2Id)
        {
            switch (category2Id)
            {
                // The rest-of-floor category always reads as true, and any category without a case
                // here, such as LINDEN, reads as false.
                case FurnitureCategory2.OTHER_THAN_FLOOR_REST:
                    return true;
                case FurnitureCategory2.DESK:
                    return category2_1desk.isOn;
                case FurnitureCategory2.CHAIR:
                    return category2_2chair.isOn;
                case FurnitureCategory2.STORAGE:
                    return category2_3storage.isOn;
                case FurnitureCategory2.ELECTRONICS:
                    return category2_4electronics.isOn;
                case FurnitureCategory2.GOODS:
                    return category2_5goods.isOn;
                case FurnitureCategory2.PARTITION:
                    return category2_6partition.isOn;
                case FurnitureCategory2.SET:
                    return category2_7set.isOn;
                case FurnitureCategory2.BED:
                    return category2_8bed.isOn;
                case FurnitureCategory2.LARGE_ITEM:
                    return category2_9largeItem.isOn;
                case FurnitureCategory2.BUTSUGU:
                    return category2_10butsugu.isOn;
                case FurnitureCategory2.GARDEN:
                    return category2_11garden.isOn;
                default:
                    return false;
            }
        }

        public bool IsOnCategory2FromFilterData(FurnitureCategory2 category2Id, FurnitureFilterData filterData)
        {
            // Direct dictionary lookup; a category missing from curCategory2Flags throws
            // KeyNotFoundException.
            return filterData.curCategory2Flags[category2Id];
        }

        public void SetIsOnCategory2Toggle(FurnitureCategory2 category2Id, bool isOn)
        {

            // Categories without a toggle, such as LINDEN, fall into the default branch and change
            // nothing.
            switch (category2Id)
            {
                case FurnitureCategory2.OTHER_THAN_FLOOR_REST:
                    category2_0otherThanFloorRest.isOn = isOn;
                    break;
                case FurnitureCategory2.DESK:
                    category2_1desk.isOn = isOn;
                    break;
                case FurnitureCategory2.CHAIR:
                    category2_2chair.isOn = isOn;
                    break;
                case FurnitureCategory2.STORAGE:
                    category2_3storage.isOn = isOn;
                    break;
                case FurnitureCategory2.ELECTRONICS:
                    category2_4electronics.isOn = isOn;
                    break;
                case FurnitureCategory2.GOODS:
                    category2_5goods.isOn = isOn;
                    break;
                case FurnitureCategory2.PARTITION:
                    category2_6partition.isOn = isOn;
                    break;
                case FurnitureCategory2.SET:
                    category2_7set.isOn = isOn;
                    break;
                case FurnitureCategory2.BED:
                    category2_8bed.isOn = isOn;
                    break;
                case FurnitureCategory2.LARGE_ITEM:
                    category2_9largeItem.isOn = isOn;
                    break;
                case FurnitureCategory2.BUTSUGU:
                    category2_10butsugu.isOn = isOn;
                    break;
                case FurnitureCategory2.GARDEN:
                    category2_11garden.isOn = isOn;
                    break;
                default:
                    break;
            }
        }


        public void SetAllFilter(bool isOn)
        {
            // Enum.GetValues visits every declared value, and values without a toggle fall into
            // the setters' default branches. Only the UI changes; the stored data does not.
            foreach (var arrageType in Enum.GetValues(typeof(FurnitureArrageType)))
            {
                SetIsOnArrageToggle((FurnitureArrageType)arrageType, isOn);
            }

            foreach (var category2Id in Enum.GetValues(typeof(FurnitureCategory2)))
            {
                SetIsOnCategory2Toggle((FurnitureCategory2)category2Id, isOn);
            }
        }

        private void SetUIToFilterData(FurnitureFilterData filterData)
        {
            // The indexer setter adds a key that is missing. For example, after All Off and a
            // confirm, living, garden and common become false, bath and background true, the
            // rest-of-floor category true and LINDEN false.
            foreach (var arrageType in Enum.GetValues(typeof(FurnitureArrageType)))
            {
                filterData.curArrageFlags[(FurnitureArrageType)arrageType] = IsOnArrageFromToggle((FurnitureArrageType)arrageType);
            }

            foreach (var category2Id in Enum.GetValues(typeof(FurnitureCategory2)))
            {
                filterData.curCategory2Flags[(FurnitureCategory2)category2Id] = IsOnCategory2FromToggle((FurnitureCategory2)category2Id);
            }

            // Sort type is read last from the radio group; isAscOrDesc is not touched.
            filterData.sortType = GetSortTypeFromRadioButtonGroup();
        }
        private void SetFilterDataToUI(FurnitureFilterData filterData)
        {
            foreach (var arrageType in Enum.GetValues(typeof(FurnitureArrageType)))
            {
                // The indexer read needs every enum value present in the data, which the
                // FurnitureFilterData constructor and SetUIToFilterData both ensure for the values
                // they list.
                SetIsOnArrageToggle((FurnitureArrageType)arrageType, filterData.curArrageFlags[(FurnitureArrageType)arrageType]);
            }

            foreach (var category2Id in Enum.GetValues(typeof(FurnitureCategory2)))
            {
                SetIsOnCategory2Toggle((FurnitureCategory2)category2Id, filterData.curCategory2Flags[(FurnitureCategory2)category2Id]);
            }
            // Radio buttons are set after the toggles, from the stored sort type.
            SetRadioButtonGroup(filterData.sortType);
        }

        /// <summary>
        /// Reverts the toggles to the last confirmed data for the current view type, dropping
        /// unsaved edits. It does not hide the panel; HideView does that.
        /// </summary>
        public void OnClose()
        {
            switch (viewType)
            {
                case ViewType.SHOP:
                    SetFilterDataToUI(shopFilterData);
                    break;
                case ViewType.INVENTORY:
                    SetFilterDataToUI(invetoryFilterData);
                    break;
                default:
                    break;
            }
            InitScroll();

        }
        /// <summary>
        /// Saves the current toggles and sort choice into the data object for the current view
        /// type, overwriting its previous flags.
        /// </summary>
        public void OnConfirm()
        {
            switch (viewType)
            {
                case ViewType.SHOP:
                    SetUIToFilterData(shopFilterData);
                    break;
                case ViewType.INVENTORY:
                    SetUIToFilterData(invetoryFilterData);
                    break;
                default:
                    break;
            }
            InitScroll();
        }
    }
}
