/*
 * Drives a sort and filter control and remembers its choice in GameData.Instance.sortFilter under
 * prefsPropertyKey. Initialize restores that choice, sets the order icon and wires both buttons.
 * The sort button spawns a SortMenu seeded with the current property and filter, and listens for
 * its confirmed choice. ChangeSort stores that choice, copies the menu's filter onto it, destroys
 * the menu and publishes it on onSortHotokeList. The static Sort filters a list and orders it by
 * reflection on property names.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UniRx;
using UnityEngine.UI;
using System;
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Object;

namespace Brasatia.Common
{
	public class SortButtonGroup : MonoBehaviour
	{
		public string prefsPropertyKey;
		public BrasatiaModelBase model;
		public SortMenu hotokeSortMenuPref;
		[System.NonSerialized]
		public SortMenu hotokeSortMenu;
		public Subject<SortProperty> onSortHotokeList;

		public SortProperty.OrderBy orderBy;
		public Button changeOrderByBtn;
		public Button sortBtn;
		public Sprite ascendingImage;
		public Sprite deascendingImage;
		public SortProperty currentSortProperty;

		// Use this for initialization
		public void Initialize()
		{
			// The subject is created here, so subscribers must attach after Initialize; calling
			// Initialize again replaces it and earlier subscribers stop hearing.
			onSortHotokeList = new Subject<SortProperty>();

			// Without a saved entry, currentSortProperty keeps whatever value it already had.
			if (GameData.Instance.sortFilter.ContainsKey(prefsPropertyKey))
			{
				currentSortProperty = GameData.Instance.sortFilter [prefsPropertyKey];
			}
                
			// The icon follows orderBy's current value; the direction itself is not part of what
			// GameData stores.
			if (orderBy == SortProperty.OrderBy.deascending)
			{
				changeOrderByBtn.GetComponent<Image>().sprite = deascendingImage;
			}
			else
			{
				changeOrderByBtn.GetComponent<Image>().sprite = ascendingImage;
			}

			// Clearing first stops repeated Initialize calls from stacking duplicate handlers.
			changeOrderByBtn.onClick.RemoveAllListeners();
			changeOrderByBtn.onClick.AddListener(() => ChangeOrderBy());

			sortBtn.onClick.RemoveAllListeners();
			sortBtn.onClick.AddListener(() => CreateSortMenu());
		}

		void ChangeOrderBy()
		{
			if (orderBy == SortProperty.OrderBy.deascending)
			{
				orderBy = SortProperty.OrderBy.ascending;
				changeOrderByBtn.GetComponent<Image>().sprite = ascendingImage;
			}
			else
			{
				orderBy = SortProperty.OrderBy.deascending;
				changeOrderByBtn.GetComponent<Image>().sprite = deascendingImage;
			}
                
			// Re-publishes the current property so listeners re-sort in the new direction; once a
			// menu has been destroyed, its filter is no longer copied in.
			ChangeSort(currentSortProperty);
		}

		void CreateSortMenu()
		{
			// Each click creates a new menu, and the field keeps only the latest one.
			hotokeSortMenu = Instantiate(hotokeSortMenuPref);
			hotokeSortMenu.Initialize();
            
			// A null filter leaves the menu as its Initialize left it, with every filter value
			// selected.
			if (currentSortProperty.filter != null)
			{
				hotokeSortMenu.SetFilterProperty(currentSortProperty.filter);
			}

			hotokeSortMenu.SetSortProperty(currentSortProperty);

			// Fires when the menu's confirm button is pressed after a sort has been chosen.
			hotokeSortMenu.onChangeSort.Subscribe(sortProperty =>
			{
				ChangeSort(sortProperty);
			});

			HeaderManager.SetFrontUI(hotokeSortMenu.transform);
		}

		/// <summary>
		/// Filters first, then orders by propertyName according to propertyType and orderBy, and
		/// breaks ties by the int property thenBy in the same direction. Both names must be public
		/// properties of T whose values cast to the expected type (int, string or long), or the
		/// reflection or the cast throws.
		/// </summary>
		public static List<T> Sort<T>(List<T> list, SortProperty sortProperty, SortProperty.OrderBy orderBy, string thenBy, Dictionary<string, List<int>> filterPropertys = null)
		{
			if (filterPropertys != null)
			{
				list = list.Where(each => IsStatusOK(each, filterPropertys)).ToList();
			}
				
			if (sortProperty.propertyType == SortProperty.PropertyType.numeric_int && orderBy == SortProperty.OrderBy.deascending)
			{
				list = list.OrderByDescending(each => (int)typeof(T).GetProperty(sortProperty.propertyName).GetValue(each, null))
                    .ThenByDescending(each => (int)typeof(T).GetProperty(thenBy).GetValue(each, null))
                    .ToList();
			}
			else if (sortProperty.propertyType == SortProperty.PropertyType.numeric_int && orderBy == SortProperty.OrderBy.ascending)
			{
				list = list.OrderBy(each => (int)typeof(T).GetProperty(sortProperty.propertyName).GetValue(each, null))
                    .ThenBy(each => (int)typeof(T).GetProperty(thenBy).GetValue(each, null))
                    .ToList();
			}
			else if (sortProperty.propertyType == SortProperty.PropertyType.jp_name && orderBy == SortProperty.OrderBy.ascending)
			{
				list = list.OrderBy(each =>
				{
					var value = (string)typeof(T).GetProperty(sortProperty.propertyName).GetValue(each, null);
					// Orders by the index that FirstIndexOfJapanese returns for the name, not by
					// plain string comparison.
					return Consts.NamePhoneticTable.FirstIndexOfJapanese(value);
				})
				    .ThenBy(each => (int)typeof(T).GetProperty(thenBy).GetValue(each, null))
				    .ToList();
			}
			else if (sortProperty.propertyType == SortProperty.PropertyType.jp_name && orderBy == SortProperty.OrderBy.deascending)
			{
				list = list.OrderByDescending(each =>
				{
					var value = (string)typeof(T).GetProperty(sortProperty.propertyName).GetValue(each, null);
					return Consts.NamePhoneticTable.FirstIndexOfJapanese(value);
				})
				    .ThenByDescending(each => (int)typeof(T).GetProperty(thenBy).GetValue(each, null))
				    .ToList();
			}
			else if (sortProperty.propertyType == SortProperty.PropertyType.time_long && orderBy == SortProperty.OrderBy.deascending)
			{
				list = list.OrderByDescending(each =>
				{
					long value = (long)typeof(T).GetProperty(sortProperty.propertyName).GetValue(each, null);
					// The long is cast to int before comparing, so only its low 32 bits decide the
					// order.
					return (int)value;
				})
				    .ThenByDescending(each => (int)typeof(T).GetProperty(thenBy).GetValue(each, null))
				    .ToList();
			}
			else if (sortProperty.propertyType == SortProperty.PropertyType.time_long && orderBy == SortProperty.OrderBy.ascending)
			{
				list = list.OrderBy(each =>
				{
					long value = (long)typeof(T).GetProperty(sortProperty.propertyName).GetValue(each, null);
					return (int)value;
				})
				    .ThenBy(each => (int)typeof(T).GetProperty(thenBy).GetValue(each, null))
				    .ToList();
			}
			return list;
		}

		/// <summary>
		/// Returns true only when, for every key, the item's int property value is in that key's
		/// list, and stops at the first miss. For example, with {a:[1,2], b:[3]} and an item with
		/// a=2 and b=4, a passes and b fails, so the result is false. An empty dictionary or an
		/// empty list under any key rejects every item.
		/// </summary>
		static bool IsStatusOK<T>(T data, Dictionary<string, List<int>> filterPropertys)
		{
			bool result = false;
			foreach (var filterProperty in filterPropertys.Keys)
			{
				result = filterPropertys[filterProperty].Contains((int)typeof(T).GetProperty(filterProperty).GetValue(data, null));
				if (result == false)
				{
					break;
				}
			}
			return result;
		}

		void ChangeSort(SortProperty sortProperty)
		{
			currentSortProperty = sortProperty;
			if (hotokeSortMenu != null)
			{
				// The saved property takes the menu's own filter dictionary instance.
				sortProperty.filter = hotokeSortMenu.SelectFilterPropertys;
				Destroy(hotokeSortMenu.gameObject);
			}
			// Stored under prefsPropertyKey so that the next Initialize restores it.
			GameData.Instance.sortFilter[prefsPropertyKey] = sortProperty;
			onSortHotokeList.OnNext(sortProperty);
		}
	}
}
