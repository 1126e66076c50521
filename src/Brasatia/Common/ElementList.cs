/*
 * Base for a list of Element items. UpdateElement creates one element per data entry, appends it
 * to elementBuffer, sets its data and hooks its Button to SelectElement. SelectElement keeps
 * selectElementList in single or multiple mode and publishes the tapped element through
 * OnSelectElement. When a sortButtonGroup is assigned, Initialize must run first, because it
 * subscribes to sort changes and redraws DataList with the current selection kept. GetSortList
 * returns data ordered by the group's current sort property, or the input unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Common
{
    /// <summary>
    /// Element&lt;TData&gt;を並べるリストの基底
    /// UpdateElementは渡されたデータ分だけ要素を生成してelementBufferの末尾に足す（既存要素の破棄・並べ替えはサブクラスで行う）
    /// </summary>
    public abstract class ElementList<TElement, TData> : MonoBehaviour where TElement : Element<TData>
    {
        /// <summary>
        /// 選択方法
        /// </summary>
        public enum SelectType
        {
            single,
            multiple,
        }

        // 要素のプレハブ
        public TElement elmentPref;

        // 生成済みの要素
        public List<TElement> elementBuffer = new List<TElement>();

        // 選択中の要素（選択順）
        [System.NonSerialized]
        public List<TElement> selectElementList = new List<TElement>();

        /// <summary>
        /// single keeps at most one element selected; multiple toggles each tapped element, with no
        /// limit enforced in this class.
        /// </summary>
        public SelectType selectType;

        // 複数選択時の選択可能数（判定はサブクラスで行う）
        public int selectableNum;

        // ソート（無ければ並べ替えない）
        public SortButtonGroup sortButtonGroup;

        // ソートに使うプロパティ名
        public string sortTheyByProperty;

        /// <summary>
        /// 最後にUpdateElementへ渡されたデータ　ソート変更時に使う（サブクラスがセットする）
        /// </summary>
        public List<TData> DataList { get; protected set; }

        /// <summary>
        /// 要素がタップされて選択が変わるたびに、その要素を流す
        /// </summary>
        public Subject<TElement> OnSelectElement = new Subject<TElement>();

        /// <summary>
        /// 初期化
        /// </summary>
        public virtual void Initialize()
        {
            if (sortButtonGroup != null)
            {
                sortButtonGroup.Initialize();
                // A sort change redraws the data that the subclass last stored in DataList.
                sortButtonGroup.onSortHotokeList.Subscribe(_ =>
                {
                    if (DataList != null)
                    {
                        // refreshSelect is false here, so the current selection survives a change
                        // of sort.
                        UpdateElement(DataList, false);
                    }
                }).AddTo(this);
            }
        }

        /// <summary>
        /// 要素の更新　listの各データに要素を１つずつ生成し、refreshSelectなら先に選択を解除する
        /// </summary>
        public virtual void UpdateElement(List<TData> list, bool refreshSelect = true)
        {
            if (refreshSelect)
            {
                // Calls Select(false) on every selected element and empties the selection, so new
                // elements are added with nothing selected.
                RefleshSelectElement();
            }

            foreach (var data in list)
            {
                // Buffered before SettingElement, so a subclass can read the element's position there.
                var element = CreateElementInstance();
                elementBuffer.Add(element);
                SettingElement(element, data);
                CreateActiveFrame(element);
            }
        }

        /// <summary>
        /// 要素の生成　プレハブをこのリストの下に複製して初期化する
        /// </summary>
        protected virtual TElement CreateElementInstance()
        {
            // The copy becomes a child of this list's transform and is activated whatever the
            // prefab's active state; Initialize then resets Selected to false.
            var element = Instantiate(elmentPref, transform);
            element.gameObject.SetActive(true);
            element.Initialize();
            return element;
        }

        /// <summary>
        /// 要素にデータをセットする
        /// </summary>
        protected virtual void SettingElement(TElement element, TData data)
        {
            element.SetData(data);
        }

        /// <summary>
        /// タップで選択できるようにする　ボタンのない要素は表示だけ
        /// </summary>
        protected virtual void CreateActiveFrame(TElement element)
        {
            var button = element.GetComponent<Button>();
            if (button != null)
            {
                // The lambda captures this element, so each button selects its own element.
                button.onClick.AddListener(() => SelectElement(element));
            }
        }

        /// <summary>
        /// 選択　singleは選び直し、multipleは選択・解除の切り替え
        /// </summary>
        protected virtual void SelectElement(TElement element)
        {
            if (selectType == SelectType.multiple)
            {
                // Multiple mode example: tapping A, then B, then A again leaves selectElementList
                // as [B].
                if (selectElementList.Contains(element))
                {
                    selectElementList.Remove(element);
                    element.Select(false);
                }
                else
                {
                    selectElementList.Add(element);
                    element.Select(true);
                }
            }
            else
            {
                // Single mode deselects every other selected element, then leaves only the tapped
                // one in the list; tapping the element already selected keeps it selected and
                // still fires OnSelectElement.
                foreach (var each in selectElementList.Where(each => each != element))
                {
                    each.Select(false);
                }
                selectElementList.Clear();
                selectElementList.Add(element);
                element.Select(true);
            }

            // Published after the selection is updated, so subscribers see the new Selected value
            // and list contents.
            OnSelectElement.OnNext(element);
        }

        /// <summary>
        /// 選択をすべて解除する
        /// </summary>
        public void RefleshSelectElement()
        {
            // Null entries, including destroyed elements under Unity's null check, are skipped
            // before deselecting.
            foreach (var element in selectElementList.Where(each => each != null))
            {
                element.Select(false);
            }
            selectElementList.Clear();
        }

        /// <summary>
        /// ソート済みのリストを返す　sortButtonGroupかソートのプロパティが無ければそのまま
        /// </summary>
        protected virtual List<TData> GetSortList(List<TData> list)
        {
            // The input list comes back unchanged if any of these holds: there is no group, the
            // group has no current property, the property name is empty, or sortTheyByProperty is
            // empty.
            if (sortButtonGroup == null || sortButtonGroup.currentSortProperty == null || string.IsNullOrEmpty(sortButtonGroup.currentSortProperty.propertyName) || string.IsNullOrEmpty(sortTheyByProperty))
            {
                return list;
            }

            // Passes sortTheyByProperty to SortButtonGroup.Sort together with the group's current
            // property, order and filter.
            return SortButtonGroup.Sort(list, sortButtonGroup.currentSortProperty, sortButtonGroup.orderBy, sortTheyByProperty, sortButtonGroup.currentSortProperty.filter);
        }
    }
}
