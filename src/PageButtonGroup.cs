/*
 * Builds one dot toggle per page of a pager scroll and keeps the highlighted dot in step with the
 * page. Clicking a dot snaps the scroller to that page; when a snap finishes, the dot for the
 * current page is activated.
 */
using CalbeTia.MVC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PageButtonGroup : ViewBase
{
    int _page;
    [SerializeField]
    DotUI _dotPrefab;
    [SerializeField]
    PagerScrollUI _pagerScroll;
    [SerializeField]
    List<DotUI> _buttonList;

    private void Start()
    {
    }

    /// <summary>
    /// Runs after each snap finishes and activates the dot whose position matches the scroller's
    /// current index.
    /// </summary>
    private void OnLerpComplete()
    {
        var current = _pagerScroll.currentIndex;
        _buttonList[current].active = true;
    }

    void SetActivePage(object data)
    {
        _pagerScroll.SnapToIndex((int)data);
    }

    protected override IEnumerator Initialize()
    {
        yield return null;
    }

    protected override IEnumerator InitializeLocalizingUI()
    {
        // The page count is the number of children in the scroller content, so the pages must
        // exist before this runs.
        var maxPage = _pagerScroll.content.childCount;
        Debug.Log("InitializeLocalizingUI : page max => " + maxPage);

        if (_buttonList == null)
        {
            _buttonList = new List<DotUI>();
        }

        // ボタンの数をページ数に合わせて作る
        for (int i = 0; i < maxPage; i++)
        {
            var button = Instantiate(_dotPrefab, transform);
            button.SetData(i, SetActivePage);
            var toggle = button.GetComponent<Toggle>();
            // Only the first dot starts on; the shared ToggleGroup keeps one dot selected at a
            // time.
            toggle.isOn = i == 0 ? true : false;
            toggle.group = GetComponent<ToggleGroup>();
            _buttonList.Add(button);
        }

        _pagerScroll.onLerpComplete.AddListener(OnLerpComplete);
        yield return null;
    }

    protected override void Release()
    {

    }
}
