/*
 * Shows a sortable grid of hotoke icons and keeps existing icon objects across updates. Entries no
 * longer in the sorted list are destroyed, only new data is handed to the base list to create
 * icons, and surviving icons are reordered in the hierarchy to match the sort. An icon is marked
 * selected when its data equals selectedHotokeData, and marked as partner when its HotokeID
 * matches the stored partner_id. Clicking an icon publishes its data through isSelectedHotoke for
 * subscribers.
 */
using System.Collections.Generic;
using System.Linq;
using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Partner
{
    public class HotokeSortBase : ElementList<CommonHotokeIconElement, HotokeData>
    {


        [System.NonSerialized]
        public HotokeData selectedHotokeData = null;

        public ReactiveProperty<HotokeData> isSelectedHotoke = new ReactiveProperty<HotokeData>();

        public Text listNumText;

        public GameObject PartnerObject;
        public override void Initialize()
        {
            // The sort key is set before base.Initialize, so it is in place when the base class
            // initializes.
            sortButtonGroup.currentSortProperty.propertyName = sortTheyByProperty;
            base.Initialize();
        }
        private void ActiveHotokeDetail()
        {
        }

        protected override CommonHotokeIconElement CreateElementInstance()
        {
            var result = base.CreateElementInstance();
            return result;
        }
        protected override void SettingElement(CommonHotokeIconElement element, HotokeData data)
        {
            base.SettingElement(element, data);
            // Selection is compared by reference against selectedHotokeData, so a different object
            // with the same ID is not shown as selected.
            element.hotokeIconImage.Select(data == selectedHotokeData);
            var isPartner = SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id == data.HotokeID;
            element.hotokeIconImage.IsPartner(isPartner);

            element.hotokeIconImage.SetLevelUI(false);
            // The handler reads the icon's own hotokeData at click time rather than the captured
            // data argument.
            element.hotokeIconImage.GetComponent<Button>().onClick.AddListener(() =>
             {
                 isSelectedHotoke.Value = element.hotokeIconImage.hotokeData;
             });
            element.hotokeIconImage.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
        }


        public override void UpdateElement(List<HotokeData> list, bool refreshSelect = true)
        {
            DataList = list;
            var sort = GetSortList(list);
            // These are the IDs of elements whose data has left the sorted list. For example, a
            // buffer holding A, B and C and a sorted list of A and C gives B's ID.
            var cul = elementBuffer.Select(each => each.Data).Except(sort).Select(each => each.HotokeID).ToList();

            for (int i = 0; i < cul.Count; i++)
            {
                var id = cul[i];
                CommonHotokeIconElement element = elementBuffer.FirstOrDefault(each => each.Data.HotokeID == id);
                elementBuffer.RemoveAll(each => each.Data.HotokeID == id);
                Destroy(element.gameObject);
            }

            // Only data without an existing element goes to the base update, so existing icons are
            // reused rather than rebuilt.
            var updateBase = sort.Except(elementBuffer.Select(each => each.Data)).ToList();

            base.UpdateElement(updateBase, refreshSelect);

            // Placing each element at index i in ascending order leaves the hierarchy in the same
            // order as the sorted list.
            for (int i = 0; i < sort.Count; i++)
            {
                if (elementBuffer.Any(each => each.Data.HotokeID == sort[i].HotokeID))
                {
                    // Hierachoy上の表示順を入れ替えることでソートを行っています。
                    var element = elementBuffer.Find(each => each.Data.HotokeID == sort[i].HotokeID);
                    element.transform.SetSiblingIndex(i);
                }
            }
            // The count is taken after removals and additions, so it matches the icons currently
            // shown.
            listNumText.text = elementBuffer.Count.ToString();
        }


    }
}
