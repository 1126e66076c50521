/*
 * Switches between tabs; a selected tab's button is hidden and its paired content is shown.
 * Initialize must run first: it creates OnTabSelect, wires every button, hides all content and
 * opens defaultSelectIndex without publishing. Clicks publish the clicked index, while TabSelect
 * changes tabs from code without publishing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using UniRx;
using CalbeTia;

[AddComponentMenu("UI/Tab")]
public class TabController : MonoBehaviour
{
	[System.Serializable]
	public struct TabContentsPair
	{
		public Button tab;
		public GameObject selectedContens;
	}

	public int defaultSelectIndex;

	public List<TabContentsPair> tabs;
	Subject<int> _onTabSelect;
	public IObservable<int> OnTabSelect;
	TabContentsPair? _lastSelectTab;

	public int CurrentSelectIndex
	{
		// Throws before any tab has been activated; IndexOf matches the struct by its field
		// values.
		get { return tabs.IndexOf(_lastSelectTab.Value); }
	}
	public int LastIndex { get { return tabs.Count - 1; } }

	public void Initialize()
	{ 
        _onTabSelect = new Subject<int>();
        OnTabSelect = _onTabSelect.AsObservable();

		foreach (TabContentsPair each in tabs)
		{
			each.tab.onClick.AddListener(()=>ClickTab(each));
			each.tab.SetPlaySE(SeId.ID_00003_SELECT);
			each.tab.gameObject.SetActive(true);

			if (each.selectedContens != null)
			{
				each.selectedContens.SetActive(false);
			}
		}

		ActiveTab(tabs[defaultSelectIndex]);
    }

	void ActiveTab(TabContentsPair tab)
	{
		if (_lastSelectTab != null)
		{
			if (_lastSelectTab.Value.selectedContens != null)
			{
				_lastSelectTab.Value.selectedContens.SetActive(false);
			}
            // The previous tab's button was hidden while it was selected, so it is shown again
            // here.
            _lastSelectTab.Value.tab.gameObject.SetActive(true);
		}

		tab.tab.gameObject.SetActive(false);
		if (tab.selectedContens != null)
		{
			tab.selectedContens.SetActive(true);
		}

        _lastSelectTab = tab;
	}

	void ClickTab(TabContentsPair tab)
	{
		ActiveTab(tab);
		_onTabSelect.OnNext(tabs.IndexOf(tab));
	}

	public void TabSelect(int index)
	{
		AllTabInactive();
		ActiveTab(tabs[index]);
	}

	public void AllTabInactive()
	{
		foreach (TabContentsPair pair in tabs)
		{
			pair.tab.gameObject.SetActive(true);
			if (pair.selectedContens != null)
			{
				pair.selectedContens.SetActive(false);
			}
		}
	}
}
