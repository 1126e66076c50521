/*
 * Popup that pages through a list of hotoke records, showing one at a time in its
 * HotokeDetailContent. Callers add records with SetHotokeData, call Initialize once to wire the
 * arrow buttons, then call ViewHotokeDetail with a starting index.
 */
using CalbeTia;
using Brasatia;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Formation;
using Brasatia.Helper;
using Brasatia.Protocol;
using Brasatia.Protocol.DataFormat.UserData;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Brasatia.Inventory
{
    public class HotokeDetailPopup : CommonPopup
    {
        public List<HotokeData> hotokeList;

        public int selectIndex = 0;

        public HotokeDetailContent contentPref;

        public HotokeDetailContent content;

        public Button rightButton;

        public Button leftButton;

        HotokeDetailPopup()
        {
            onResultDestory = true;
        }

        public void SetHotokeData(HotokeData hotokeData)
        {
            hotokeList.Add(hotokeData);
        }

        public override void Initialize()
        {
            // Indexes are not clamped here; the button visibility set in UpdateHotokeDetail keeps
            // them in range.
            rightButton.onClick.AddListener(() =>
            {
                selectIndex += 1;
                UpdateHotokeDetail();
            });

            leftButton.onClick.AddListener(() =>
            {
                selectIndex -= 1;
                UpdateHotokeDetail();
            });

            base.Initialize();
        }

        public void ViewHotokeDetail(int index)
        {
            selectIndex = index;
            UpdateHotokeDetail();
        }

        void UpdateHotokeDetail()
        {
            // All buttons are hidden until the content coroutine calls endAction, so the index
            // can't move mid-load.
            HideButton();

            Action endAction = () =>
            {
                closeButton.gameObject.SetActive(true);

                // Arrows appear only toward an existing neighbour: with three records at index 0
                // only right shows, and with one record neither does.
                rightButton.gameObject.SetActive(selectIndex != hotokeList.Count - 1);
                leftButton.gameObject.SetActive(selectIndex != 0);
            };

            StartCoroutine(content.LoadHotokeData(hotokeList[selectIndex], endAction));
        }

        void HideButton()
        {
            closeButton.gameObject.SetActive(false);
            rightButton.gameObject.SetActive(false);
            leftButton.gameObject.SetActive(false);
        }
    }
}
