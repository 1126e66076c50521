/*
 * Popup where the user picks one sort property and toggles allowed values for each filter group
 * before confirming. Initialize builds one int list per group and wires every button; the caller
 * then seeds the popup through SetFilterProperty and SetSortProperty. Toggles edit filterPropertys
 * and redraw the checkboxes and the all-on and all-off buttons. Confirm publishes the chosen
 * SortProperty on onChangeSort, while cancel and close destroy the menu without publishing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Common
{
	public class SortMenu : MonoBehaviour
	{
		/// <summary>
		/// One checkbox: filterPropertyNum is added to or removed from its group's list, and
		/// switchUI, if set, is interactable only while that value is selected.
		/// </summary>
		[Serializable]
		struct FilterButton
		{
			public Button button;
			public Button switchUI;
			public int filterPropertyNum;
		}

		/// <summary>
		/// A filter group; propertyName is its key in filterPropertys.
		/// </summary>
		[Serializable]
		struct FilterButtons
		{
			public string propertyName;
			public FilterButton[] buttons;
		}

		[Serializable]
		public struct SortButton
		{
			public SortProperty sortProperty;
			public Button button;
		}

		public Sprite checkedSquare;
		public Sprite uncheckedSquare;
		public Button confrimButton;
		public Button cancelButton;
		public Button closeButton;
		public Button allFilterOnButton;
		public Button allFilterOffButton;
		[SerializeField]
		List<SortButton> sortButtons;

		[SerializeField]
		List<FilterButtons> filterButtons;
		public Subject<SortProperty> onChangeSort;
		/// <summary>
		/// The chosen sort button, null until one is picked; its button is the one left
		/// non-interactable.
		/// </summary>
		private SortButton? _lastSelect;
		Dictionary<string, List<int>> filterPropertys;


		public Dictionary<string, List<int>> SelectFilterPropertys
		{
			get { return filterPropertys; }
		}

		public SortProperty SelectSortProperty
		{
			get
			{
				// Throws when nothing has been chosen, which is why Confrim checks _lastSelect
				// first.
				return _lastSelect.Value.sortProperty;
			}
		}



		// Use this for initialization
		public void Initialize()
		{
			onChangeSort = new Subject<SortProperty>();

			// Each list starts empty, but the loop below toggles every button once, so after
			// Initialize every value is selected.
			filterPropertys = filterButtons.ToDictionary(each => each.propertyName, each => new List<int>());
			foreach (var sortButton in sortButtons)
			{
				sortButton.button.onClick.AddListener(() =>
				{
					ChangeSort(sortButton);
				});
				sortButton.button.SetPlaySE(SeId.ID_00003_SELECT);
			}

			for (int i = 0; i < filterButtons.Count(); i++)
			{
				// Copied into locals declared inside the loop so that each listener captures its
				// own group and button rather than the shared i and k.
				FilterButtons filter = filterButtons[i];
				for (int k = 0; k < filter.buttons.Count(); k++)
				{
					FilterButton button = filter.buttons[k];
					button.button.onClick.AddListener(() =>
					{
						ChangeFilter(filter.propertyName, button);
					});
					ChangeFilter(filter.propertyName, button);
					button.button.SetPlaySE(SeId.ID_00003_SELECT);
				}
			}

			confrimButton.onClick.AddListener(Confrim);
			cancelButton.onClick.AddListener(Close);
			closeButton.onClick.AddListener(Close);
			allFilterOffButton.onClick.AddListener(AllFilterOff);
			allFilterOnButton.onClick.AddListener(AllFilterOn);

			confrimButton.SetPlaySE(SeId.ID_00001_CONFIRM);
			cancelButton.SetPlaySE(SeId.ID_00002_CANCEL);
			closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
			allFilterOffButton.SetPlaySE(SeId.ID_00003_SELECT);
			allFilterOnButton.SetPlaySE(SeId.ID_00003_SELECT);

		}

		/// <summary>
		/// The incoming keys must match the filterButtons property names: a missing key makes a
		/// toggle throw, and an extra key makes the redraw throw.
		/// </summary>
		public void SetFilterProperty(Dictionary<string, List<int>> currentFilterPropertys)
		{
			// A copy, so toggles reach the saved filter only through a confirmed sort.
			filterPropertys = currentFilterPropertys.ToDictionary(each => each.Key, each => new List<int>(each.Value));
			SetFilterProperty();
		}

		public void SetFilterProperty()
		{
			foreach (var propertyName in filterPropertys.Keys)
			{
				var buttons = filterButtons.Find(each => each.propertyName == propertyName).buttons;
				foreach (var button in buttons)
				{
					button.button.image.sprite = filterPropertys[propertyName].Contains(button.filterPropertyNum) ? checkedSquare : uncheckedSquare;
					if (button.switchUI != null)
					{
						button.switchUI.interactable = filterPropertys[propertyName].Contains(button.filterPropertyNum);
					}
				}
			}

			// All-off is usable when any value is selected; all-on is usable when any group lacks
			// some of its values, so a three-button group holding [1,2] enables both.
			allFilterOffButton.interactable = filterPropertys.Any(each => each.Value.Count > 0);
			allFilterOnButton.interactable = filterPropertys.Any(filter => filter.Value.Count() != filterButtons.Find(settting => settting.propertyName == filter.Key).buttons.Count());
		}

		void AllFilterOff()
		{
			// Keys are copied because assigning entries while enumerating Keys would throw.
			List<string> keys = new List<string>(filterPropertys.Keys);
			foreach (var key in keys)
			{
				filterPropertys[key] = new List<int>();
			}
			SetFilterProperty();
		}

		void AllFilterOn()
		{
			for (int i = 0; i < filterButtons.Count(); i++)
			{
				FilterButtons filter = filterButtons[i];
				for (int k = 0; k < filter.buttons.Count(); k++)
				{
					FilterButton button = filter.buttons[k];
					// Adds only missing values, keeping the lists free of duplicates, which the
					// count test in SetFilterProperty relies on.
					if (!filterPropertys[filter.propertyName].Contains(button.filterPropertyNum))
					{
						filterPropertys[filter.propertyName].Add(button.filterPropertyNum);
					}
				}
			}
			SetFilterProperty();
		}

		void ChangeFilter(string propertyName, FilterButton button)
		{
			if (filterPropertys[propertyName].Contains(button.filterPropertyNum))
			{
				filterPropertys[propertyName].Remove(button.filterPropertyNum);
			}
			else
			{
				filterPropertys[propertyName].Add(button.filterPropertyNum);
			}
			SetFilterProperty();
		}

		public void SetSortProperty(SortProperty propaty)
		{
			if (sortButtons.Count() > 0)
			{
				// Matches by propertyName only. If nothing matches, Find returns a default
				// SortButton with a null button, and ChangeSort throws.
				ChangeSort(sortButtons.Find(each => each.sortProperty.propertyName == propaty.propertyName));
			}
		}

		void Confrim()
		{
			if (_lastSelect != null)
			{
				onChangeSort.OnNext(SelectSortProperty);
			}
		}

		void Close()
		{
			Destroy(gameObject);
		}

		/// <summary>
		/// Re-enables the previous choice and disables the new one, so the disabled button marks
		/// the current selection.
		/// </summary>
		void ChangeSort(SortButton sortButton)
		{
			if (_lastSelect != null)
			{
				_lastSelect.Value.button.interactable = true;
			}
			sortButton.button.interactable = false;
			_lastSelect = sortButton;
		}
	}
}
