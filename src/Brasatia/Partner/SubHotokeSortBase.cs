/*
 * A sortable list of Hotoke icons for choosing a sub partner. Each element is highlighted when its
 * data is selectedSubHotokeData, marked when it is the user's main partner, and publishes its
 * HotokeData to isSelectedHotoke when tapped. UpdateElement also shows the element count in
 * listNumText.
 */
using System.Collections.Generic;
using UnityEngine;
using CalbeTia;
using CalbeTia.Object;
using UnityEngine.UI;
using Brasatia.Common;
using UniRx;

namespace Brasatia.Partner
{
    public class SubHotokeSortBase : ElementList<CommonHotokeIconElement, HotokeData>
    {
        /// <summary>
        /// Subscribers receive the tapped Hotoke, and a UniRx ReactiveProperty notifies only when
        /// its value changes.
        /// </summary>
        public ReactiveProperty<HotokeData> isSelectedHotoke = new ReactiveProperty<HotokeData>();
        [System.NonSerialized]
        public HotokeData selectedSubHotokeData;
        public Text listNumText;

        public override void Initialize()
        {
            // The sort property is set before base.Initialize, so the first sort already uses it.
            this.sortButtonGroup.currentSortProperty.propertyName = sortTheyByProperty;
            base.Initialize();
        }

        protected override CommonHotokeIconElement CreateElementInstance()
        {
            CommonHotokeIconElement instance = base.CreateElementInstance();
            return instance;
        }

        protected override void SettingElement(CommonHotokeIconElement element, HotokeData data)
        {
            base.SettingElement(element, data);
            // Selection compares by reference with selectedSubHotokeData, not by HotokeID.
            element.hotokeIconImage.Select(data == this.selectedSubHotokeData);

            bool isPartner = SingletonObject<GameData>.Instance.responseHomeFirst.user.partner_id == data.HotokeID;
            element.hotokeIconImage.IsPartner(isPartner);
            element.hotokeIconImage.SetLevelUI(false);
            element.hotokeIconImage.GetComponent<Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(() =>
            {
                isSelectedHotoke.Value = element.hotokeIconImage.hotokeData;
            }));
            element.hotokeIconImage.GetComponent<Button>().SetPlaySE(SeId.ID_00003_SELECT);
        }
        public override void UpdateElement(List<HotokeData> list, bool refreshSelect = true)
        {
            base.UpdateElement(list, refreshSelect);
            listNumText.text = elementBuffer.Count.ToString();
        }
    }
}
