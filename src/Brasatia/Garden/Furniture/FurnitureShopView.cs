/*
 * Builds the furniture shop panel and turns its input into list changes. Initialize wires the
 * seven tab buttons to push tab numbers 1 to 7 through OnTabSelected. It also moves the item
 * holder while the previous or next button is held, and tells gardenController when the sort
 * changes. UpdateShopList and UpdateShopBulkList each clear every existing entry through
 * ItemListDelete, then create one entry per record in list order and hand its clicks back to
 * gardenController. SelectTab takes the same 1-based numbers the tabs emit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.MVC;
using Brasatia.Common;
using Brasatia.Common.Master;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden.Furniture
{
    public class FurnitureShopView : ViewBase
    {
        public GardenController gardenController;

        public Button furnitureShopCloseButton;

        public Button furnitureShopNextButton;

        public Button furnitureShopPrevButton;

        public SortButtonGroup sortButton;

        public FurnitureListItemView furnitureListItemViewPrefab;

        public GameObject furnitureShopBulkPrefab;

        public Button furnitureShopTabBg;

        public Button furnitureShopTabBulk;

        public Button furnitureShopTabFloor;

        public Button furnitureShopTabFloorFurniture;

        public Button furnitureShopTabSale;

        public Button furnitureShopTabWall;

        public Button furnitureShopTabWallFurniture;

        public Button shopFurnitureEditButton;

        public Image furnitureBuyUI;
        
        public Image inventoryFurnitureShopView;

        public RectTransform shopListItemHolder;

        public Image shopListInputImage;

        /// <summary>
        /// tabs and tabSelectedImages are indexed together by SelectTab, so tabs needs at least as
        /// many entries as tabSelectedImages.
        /// </summary>
        public GameObject[] tabs;

        public Image[] tabSelectedImages;

        /// <summary>
        /// Read-only view of OnTabSelectedSubject, so subscribers can listen for tab numbers but
        /// cannot push them.
        /// </summary>
        public IObservable<int> OnTabSelected => OnTabSelectedSubject;

        /// <summary>
        /// Per-frame offset applied to shopListItemHolder; zero means the list is not moving.
        /// </summary>
        private Vector2 listScrollSpeed;

        /// <summary>
        /// Entries created by UpdateShopList, kept so ItemListDelete can destroy them.
        /// </summary>
        private List<FurnitureListItemView> currentShopPrefabList = new List<FurnitureListItemView>();

        /// <summary>
        /// Entries created by UpdateShopBulkList, destroyed the same way.
        /// </summary>
        private List<FurnitureShopBulkListController> currentShopBunkPrefabList = new List<FurnitureShopBulkListController>();

        private Subject<int> OnTabSelectedSubject = new Subject<int>();

        protected override System.Collections.IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }

        protected override System.Collections.IEnumerator Initialize()
        {
            furnitureShopTabFloor.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureShopTabFloor.onClick.AsObservable().Subscribe(_ =>
            {
                // Tab numbers are 1-based: floor is 1, and the handlers below go on through wall,
                // floor furniture, wall furniture, Bg, sale and bulk as 2 to 7.
                OnTabSelectedSubject.OnNext(1);
            });

            furnitureShopTabWall.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureShopTabWall.onClick.AsObservable().Subscribe(_ =>
            {
                OnTabSelectedSubject.OnNext(2);
            });

            furnitureShopTabFloorFurniture.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureShopTabFloorFurniture.onClick.AsObservable().Subscribe(_ =>
            {
                OnTabSelectedSubject.OnNext(3);
            });

            furnitureShopTabWallFurniture.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureShopTabWallFurniture.onClick.AsObservable().Subscribe(_ =>
            {
                OnTabSelectedSubject.OnNext(4);
            });

            furnitureShopTabBg.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureShopTabBg.onClick.AsObservable().Subscribe(_ =>
            {
                OnTabSelectedSubject.OnNext(5);
            });

            furnitureShopTabSale.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureShopTabSale.onClick.AsObservable().Subscribe(_ =>
            {
                OnTabSelectedSubject.OnNext(6);
            });

            furnitureShopTabBulk.SetPlaySE(SeId.ID_00003_SELECT);
            furnitureShopTabBulk.onClick.AsObservable().Subscribe(_ =>
            {
                OnTabSelectedSubject.OnNext(7);
            });

            // Pressing sets a fixed direction and releasing resets it, so scrolling runs only
            // while the pointer is held down on prev or next.
            furnitureShopPrevButton.OnPointerDownAsObservable().Subscribe(_ =>
            {
                SoundConfigure.Play(SeId.ID_00003_SELECT);
                // Prev pushes the holder right and next pushes it left.
                listScrollSpeed = Vector2.right;
            });

            furnitureShopNextButton.OnPointerDownAsObservable().Subscribe(_ =>
            {
                SoundConfigure.Play(SeId.ID_00003_SELECT);
                listScrollSpeed = Vector2.left;
            });

            furnitureShopPrevButton.OnPointerUpAsObservable().Subscribe(_ =>
            {
                listScrollSpeed = Vector2.zero;
            });

            furnitureShopNextButton.OnPointerUpAsObservable().Subscribe(_ =>
            {
                listScrollSpeed = Vector2.zero;
            });

            this.UpdateAsObservable().Subscribe(_ =>
            {
                if (listScrollSpeed != Vector2.zero)
                {
                    // Translate with no space argument moves in the holder's local space, one unit
                    // per frame, so the distance covered depends on how many frames the button is
                    // held.
                    shopListItemHolder.Translate(listScrollSpeed);
                }
            });

            // sortButton is optional; without it no sort controls are shown and lists keep their
            // incoming order.
            if (sortButton != null)
            {
                sortButton.Initialize();
                sortButton.onSortHotokeList
                    .Subscribe(_ =>
                    {
                        gardenController.UpdateShopList();
                    }).AddTo(this);
                sortButton.changeOrderByBtn.SetPlaySE(SeId.ID_00003_SELECT);
                sortButton.sortBtn.SetPlaySE(SeId.ID_00001_CONFIRM);
            }
            yield return null;
        }

        public void SelectTab(int tabNo)
        {
            // Index i matches tab number i + 1. For example, tabNo 3 shows the selected image at
            // index 2 and hides the plain image of tabs[2], while tabNo 0 or any number past the
            // end selects nothing.
            for (int i = 0; i < tabSelectedImages.Length; i++)
            {
                bool isSelected = i == tabNo - 1;
                tabs[i].GetComponent<Image>().enabled = !isSelected;
                tabSelectedImages[i].gameObject.SetActive(isSelected);
            }
        }

        public void UpdateShopList(List<FurnitureData> list)
        {
            if (sortButton != null)
            {
                // The normal list shows the sort controls; the bulk list hides them.
                sortButton.gameObject.SetActive(true);
            }
            // ItemListDelete empties both tracking lists, so the lookup below only finds entries
            // made earlier in this same call. Unity's Destroy takes effect at the end of the
            // frame, so old entries stay in the holder until then.
            ItemListDelete();

            var sortSortList = list;
            if (sortButton != null)
            {
                // Sort gets the current property, its order, its filter and the key name
                // furnitureId; the result replaces the incoming list for every step below.
                sortSortList = SortButtonGroup.Sort(sortSortList, sortButton.currentSortProperty, sortButton.orderBy, "furnitureId", sortButton.currentSortProperty.filter);
            }
            var count = sortSortList.Count;
            for (int i = 0; i < count; i++)
            {
                // A match here means the same furnitureId appeared earlier in this list; that
                // entry is reused and moved, so a repeated id shows as one entry placed by its
                // last occurrence.
                var prefab = currentShopPrefabList.FirstOrDefault(each => each.furnitureData.furnitureId == sortSortList[i].furnitureId);
                if (prefab == null)
                {
                    prefab = Instantiate(furnitureListItemViewPrefab, shopListItemHolder).GetComponent<FurnitureListItemView>();

                    // data and setSprite are declared inside the loop, so each entry's callbacks
                    // capture its own record and sprite rather than the last one.
                    var data = sortSortList[i];
                    var setSprite = Brasatia.Furniture.GetSprite(data.furnitureId, false);

                    prefab.Initialize(data, setSprite, FurnitureListItemView.ViewMode.NORMAL_BUY);

                    prefab.OnClickThumbImage = () =>
                    {
                        gardenController.ClickShopDetailThumbImage(data, setSprite);
                    };

                    prefab.OnClickBuyButton = () =>
                    {
                        gardenController.ClickShopBuyButton(data, setSprite);
                    };

                    prefab.OnClickTrialButton = () =>
                    {
                        gardenController.ClickShopTrialButton(data, setSprite);
                    };

                    currentShopPrefabList.Add(prefab);
                }
                // Setting the sibling index to i keeps the holder's child order equal to the list
                // order, for new and reused entries alike.
                prefab.transform.SetSiblingIndex(i);
            }
        }

        public void UpdateShopBulkList(List<FurnitureShopBulkListController.BulkData> list) 
        {
            if (sortButton != null)
            {
                sortButton.gameObject.SetActive(false);
            }
            ItemListDelete();

            var sortSortList = list;
            var count = sortSortList.Count;
            for (int i = 0; i < count; i++)
            {
                // Same lookup as the normal list, keyed by bulkId on the data stored in each
                // entry.
                var prefab = currentShopBunkPrefabList.FirstOrDefault(each => each.currentBulkData.bulkId == sortSortList[i].bulkId);
                if (prefab == null)
                {
                    prefab = Instantiate(furnitureShopBulkPrefab, shopListItemHolder).GetComponent<FurnitureShopBulkListController>();

                    var data = sortSortList[i];
                    // currentBulkData must be set here because the lookup above reads it from
                    // existing entries.
                    prefab.currentBulkData = data;

                    var setSprite = Brasatia.Furniture.GetBulkSprite(data.bulkId);

                    prefab.SetBulkData(setSprite, data);

                    // Bulk entries only forward thumbnail clicks; they get no buy or trial
                    // callbacks.
                    prefab.OnClickThumbImage = () =>
                    {
                        gardenController.ClickShopBulkThumbImage(data, setSprite);
                    };

                    currentShopBunkPrefabList.Add(prefab);
                }
                prefab.transform.SetSiblingIndex(i);
            }
        }

        private void ItemListDelete() 
        {
            foreach (var item in currentShopPrefabList)
            {
                Destroy(item.gameObject);
            }
            currentShopPrefabList.Clear();

            foreach (var item in currentShopBunkPrefabList)
            {
                Destroy(item.gameObject);
            }
            currentShopBunkPrefabList.Clear();
        }
    }
}
