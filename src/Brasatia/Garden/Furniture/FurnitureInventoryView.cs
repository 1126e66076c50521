/*
 * Drives the garden furniture inventory panel. Five tab buttons publish tab numbers 1 to 5 through
 * OnTabSelected. Holding an arrow button slides the item holder every frame. A header shows owned
 * versus limit totals and refreshes whenever GameData reports an update. UpdateFurnitureList
 * rebuilds the rows from a furniture list, reordered by the SortButtonGroup when one is assigned,
 * and wires each row's thumbnail, sell and placement callbacks to GardenController. SelectTab only
 * changes tab visuals, so which content a tab shows is up to whoever listens to OnTabSelected.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common;
using Brasatia.Common.Master;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureInventoryView : ViewBase
    {
        public GardenController gardenController;

        public Button furnitureInventorTabBg;
        public Button furnitureInventorTabFloor;
        public Button furnitureInventorTabFloorFurniture;
        public Button furnitureInventorTabWall;
        public Button furnitureInventorTabWallFurniture;
        public Button furnitureInventoryCloseButton;
        public Button furnitureInventoryFillterButton;
        public Button furnitureInventoryNextButton;
        public Button furnitureInventoryPrevButton;
        public Button furnitureInventorySortOrderButton;
        public SortButtonGroup          sortButton; //Sort

        public FurnitureListItemView    listPrefab;

        public Button           inventoryFurnitureBuyButton;
        public Image            furnitureCountViewBg;
        public Image            inventoryFurnitureView;
        public Image            inventoryInputImage;
        public RectTransform    inventoryListItemHolder;
        public Text             textFurnitureCount;
        public Text             furnitureInventoryQuantityText;

        /// <summary>
        /// tabs and tabSelectedImages are parallel arrays indexed by tab number minus one, so their
        /// order must match the numbers Initialize emits. tabs needs at least as many entries as
        /// tabSelectedImages.
        /// </summary>
        public GameObject[] tabs;
        public Image[]      tabSelectedImages;

        /// <summary>
        /// Per-frame offset applied to the item holder; it is nonzero only while an arrow is held
        /// down, and zero stops the movement.
        /// </summary>
        private Vector2 listScrollSpeed;
        /// <summary>
        /// Emits floor 1, wall 2, floor furniture 3, wall furniture 4 and background 5; SelectTab
        /// expects the same numbering.
        /// </summary>
        private readonly Subject<int> OnTabSelectedSubject = new Subject<int>();

        public IObservable<int> OnTabSelected   => OnTabSelectedSubject;
        /// <summary>
        /// Rows currently under the holder; UpdateFurnitureList destroys and clears them before
        /// building new ones.
        /// </summary>
        public List<FurnitureListItemView> currentInventoryPrefabList= new List<FurnitureListItemView>();


        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

        protected override IEnumerator Initialize()
        {
            // タブ

            furnitureInventorTabFloor.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureInventorTabFloor.onClick
                     .AsObservable()
                     .Subscribe(_ => OnTabSelectedSubject.OnNext(1));

            furnitureInventorTabWall.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureInventorTabWall.onClick
                    .AsObservable()
                    .Subscribe(_ => OnTabSelectedSubject.OnNext(2));

            furnitureInventorTabFloorFurniture.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureInventorTabFloorFurniture.onClick
                    .AsObservable()
                    .Subscribe(_ => OnTabSelectedSubject.OnNext(3));

            furnitureInventorTabWallFurniture.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureInventorTabWallFurniture.onClick
                    .AsObservable()
                    .Subscribe(_ => OnTabSelectedSubject.OnNext(4));

            furnitureInventorTabBg.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureInventorTabBg.onClick
                    .AsObservable()
                    .Subscribe(_ => OnTabSelectedSubject.OnNext(5));


            // 矢印

            furnitureInventoryPrevButton.OnPointerDownAsObservable()
                    .Subscribe(_ => {
                        SoundConfigure.Play(SeId.ID_00003_SELECT);
                        // Holding prev moves the holder toward +x in its local space (Translate
                        // defaults to Space.Self) and holding next moves it toward -x; the
                        // pointer-up handlers below reset the speed to zero.
                        listScrollSpeed = Vector2.right;
                    });

            furnitureInventoryNextButton.OnPointerDownAsObservable()
                    .Subscribe(_ => {
                        SoundConfigure.Play(SeId.ID_00003_SELECT);
                        listScrollSpeed = Vector2.left;
                    });

            furnitureInventoryPrevButton.OnPointerUpAsObservable()
                    .Subscribe(_ => { listScrollSpeed = Vector2.zero; });

            furnitureInventoryNextButton.OnPointerUpAsObservable()
                    .Subscribe(_ => { listScrollSpeed = Vector2.zero; });


            this.UpdateAsObservable()
                .Subscribe(_ => {
                     if (listScrollSpeed != Vector2.zero) {
                         // Moves the holder one unit per frame while an arrow is held, so the
                         // distance covered follows the frame count rather than elapsed time.
                         inventoryListItemHolder.Translate(listScrollSpeed);    
                     }
                 });

            // Sets the total once straight away so the header is right before the first GameData
            // update; the subscription lives as long as this GameObject.
            UpdateTotalQualnttiy();
            GameData.OnUpdated
                    .Subscribe(_ => { UpdateTotalQualnttiy(); })
                    .AddTo(this.gameObject);

            // The sort group is optional; without it no sort event is wired and
            // UpdateFurnitureList keeps the caller's order.
            if (sortButton != null)
            {
                sortButton.Initialize();
                sortButton.onSortHotokeList
                          .Subscribe(_ => {
                               // A sort change asks the controller to refresh the inventory
                               // instead of re-sorting the rows here.
                               this.gardenController.UpdateInventoryList();
                           })
                          .AddTo(this);
                sortButton.changeOrderByBtn.SetPlaySE(SeId.ID_00003_SELECT);
                sortButton.sortBtn.SetPlaySE(SeId.ID_00001_CONFIRM);
            }

            yield return null;
        }

        private void UpdateTotalQualnttiy()
        {
            // Formats the text as owned/limit, so 12 owned with a limit of 200 reads "12/200".
            furnitureInventoryQuantityText.text = string.Format("{0}/{1}",
                                                                Brasatia.Furniture.GetTotalQuantity(),
                                                                Brasatia.Furniture.GetTotalQuantityLimit());
        }

        public void SelectTab(int tabNo)
        {
            // Index i stands for tab number i+1. For SelectTab(3), only index 2 shows its selected
            // image and hides that tab's own Image, while every other tab shows its Image. A
            // number outside 1..Length leaves every tab unselected.
            for (var i = 0; i < this.tabSelectedImages.Length; i++)
            {
                var isOn = i == tabNo - 1;
                this.tabs[i].GetComponent<Image>().enabled = !isOn;
                this.tabSelectedImages[i].gameObject.SetActive(isOn);
            }
        }

        public void ToggleSortOrder(FurnitureFilterData filterData)
        {
            // Flips the ascending/descending flag on the passed object in place; nothing is
            // re-sorted here.
            filterData.isAscOrDesc = !filterData.isAscOrDesc;
        }

        public void Sort(List<FurnitureData> list, FurnitureFilterData filterData)
        {
        }

        public void UpdateFurnitureList(List<FurnitureData> list)
        {
            // Starts as the caller's list and is replaced only when a sort group exists.
            var sortSortList = list;

            // Every existing row is destroyed before the rebuild, so rows are never reused from
            // one call to the next.
            foreach(var each in currentInventoryPrefabList){
                GameObject.Destroy(each.gameObject);
            }

            currentInventoryPrefabList.Clear();

            if (sortButton != null)
            {
                // sort
                sortSortList = SortButtonGroup.Sort<FurnitureData>(
                    sortSortList,
                    sortButton.currentSortProperty,
                    sortButton.orderBy,
                    "furnitureId",
                    sortButton.currentSortProperty.filter
                );
            }
            
            var    totalCount = sortSortList.Count;
            for (var i = 0; i < totalCount; i++)
            {
                // The row list was just cleared, so a match here happens only when the same
                // furnitureId appears twice in the input. That id then gets a single row, which
                // ends up at the later position.
                var target = currentInventoryPrefabList.FirstOrDefault(each => each.furnitureData.furnitureId == sortSortList[i].furnitureId);
                if (target == null)
                {
                    target = Instantiate(listPrefab, inventoryListItemHolder)
                                         .GetComponent<FurnitureListItemView>();
                    // Copies the element into a per-iteration local so each closure below captures
                    // its own item rather than the shared index i.
                    var          data          = sortSortList[i];
                    var          setSprite     = Brasatia.Furniture.GetSprite(data.furnitureId, false);
                    target.Initialize(data, setSprite, FurnitureListItemView.ViewMode.INVENTORY);
                    target.OnClickThumbImage = () => {
                        this.gardenController.ClickInventoryDetailThumbImage(data, setSprite);
                    };
                    target.OnClickSellButton = () => {
                        this.gardenController.ClickInventorySellButton(data, setSprite);
                    };
                    target.OnClickPlacementButton = () => {
                        this.gardenController.ClickInventorySettingButton(data.furnitureId, data.furnitureType);
                    };
                    currentInventoryPrefabList.Add(target);
                }
                // Places the row among the holder's children at the same position it has in the
                // sorted list.
                target.transform.SetSiblingIndex(i);
            }
        }
    }
}
