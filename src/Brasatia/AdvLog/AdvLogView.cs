/*
 * Exposes the close button's clicks as an observable for AdvLogController; the other ViewBase
 * hooks do nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;
using System;
using UniRx;
using CalbeTia.MVC;
using CalbeTia.NovelEngine;

namespace Brasatia.AdvLog
{
    public class AdvLogView : ViewBase
    {
        public Button closeButton;

        public RectTransform contentList;
        public GameObject scenarioLogList;
        public GameObject historyNode;

        public IObservable<Unit> OnPushCloseButton;

        /// <summary>
        /// OnPushCloseButton stays null until Initialize runs this, so subscribers must wait for
        /// view initialization first, as AdvLogController does.
        /// </summary>
        private void BindObserverables()
        {
            OnPushCloseButton = closeButton.onClick.AsObservable();
        }

        protected override void Release()
        {

        }

        protected override IEnumerator Initialize()
        {
            BindObserverables();
            yield return null;
        }

        protected override IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }
    }

}
