/*
 * Drives the hotoke list for upgrades. Selecting an icon enables the confirm button, updates the
 * detail panel and stores the choice. Confirm then emits that choice through onUpgradeConfrim.
 * Initialize must run before SetUp.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using CalbeTia;
using CalbeTia.Object;
using UniRx;
using Brasatia;
using Brasatia.Common;

namespace Brasatia.Upgrade
{
    public class UpgradeHotokeListController : HotokeListViewControllerBase<UpgradeHotokeListView>
    {
        public HotokeData currentSelectHotoke { get; private set; }

        public Subject<HotokeData> onUpgradeConfrim { get; private set; }

        public override void Initialize()
        {
            base.Initialize();

            onUpgradeConfrim = new Subject<HotokeData>();
            // The subject is disposed together with this component.
            onUpgradeConfrim.AddTo(this);

            hotokeListView.Initialize();

            hotokeListView.hotokeDetail.SetActive(true);
            // Confirm stays disabled until the first selection.
            hotokeListView.confrimButton.interactable = false;

            hotokeListView.confrimButton.onClick.AsObservable().Subscribe(_ =>
            {
                onUpgradeConfrim.OnNext(currentSelectHotoke);
            }).AddTo(this);
        }

        protected override void SelectIcon(HotokeData hotokeData)
        {
            hotokeListView.confrimButton.interactable = true;
            hotokeListView.UpdateSelectHotokeDetail(hotokeData);
            currentSelectHotoke = hotokeData;
            base.SelectIcon(hotokeData);
        }

        public void SetUp(List<HotokeData> list)
        {
            //チュートリアルの絞り込み
            if (!GameData.CheckClearTutorialFlag(Consts.TutorialProgress.MANDALA))
            {
                //倒神のみ表示
                list = list.Where(each => each.HotokeID == 35).ToList();
            }

            // Counts all hotoke in GameData, not the filtered list.
            hotokeListView.hotokeNum.text = GameData.Instance.hotoke.Count.ToString();
            hotokeListView.SetUp();
            UpdateHotokeIcon(list);
        }

        public void ReflashIcon(HotokeData data)
        {
            // Reruns selection so the detail panel shows the given data.
            SelectIcon(data);
        }
    }
}
