/*
 * Slides the content so that a chosen child page lines up. SnapToIndex clamps the index and aims
 * at the page's negated local x, keeping the current y. Update then eases toward that point each
 * frame until it is within 0.5 units, sets it exactly, and fires onLerpComplete once.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// content の子をページとして、指定ページへ横にスライドさせるページャー
/// </summary>
public class PagerScrollUI : MonoBehaviour
{
    public RectTransform content;
    [SerializeField]
    float _lerpSpeed = 10f;
    public UnityEvent onLerpComplete = new UnityEvent();

    int _currentIndex;
    bool _isLerp;
    Vector2 _target;

    public int currentIndex
    {
        get { return _currentIndex; }
    }

    /// <summary>
    /// index はページ数の範囲に丸める
    /// </summary>
    public void SnapToIndex(int index)
    {
        if (content.childCount == 0) return;
        // With 3 pages, index 5 gives 2 and -1 gives 0.
        _currentIndex = Mathf.Clamp(index, 0, content.childCount - 1);
        var page = content.GetChild(_currentIndex).localPosition;
        _target = new Vector2(-page.x, content.anchoredPosition.y);
        _isLerp = true;
    }

    void Update()
    {
        if (!_isLerp) return;
        content.anchoredPosition = Vector2.Lerp(content.anchoredPosition, _target, Time.deltaTime * _lerpSpeed);
        if (Vector2.Distance(content.anchoredPosition, _target) < 0.5f)
        {
            content.anchoredPosition = _target;
            _isLerp = false;
            onLerpComplete.Invoke();
        }
    }
}
