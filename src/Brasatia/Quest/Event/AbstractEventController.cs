/*
 * Base for event screen controllers. It holds the quest model, the return button and the
 * quest-detail prefab, holder and current instance for subclasses. It needs no asset bundles,
 * waits one frame in Initialize and releases nothing, and each subclass fills in Show.
 */
using CalbeTia;
using CalbeTia.MVC;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace Brasatia.Quest.Event
{
    public abstract class AbstractEventController : ControllerBase
    {

        public QuestModel model;

        [SerializeField]
        public Button returnButton;

        public QuestDetailController questDetailPref;
        public GameObject questDetailHolder;
        public QuestDetailController questDetailController;

        /// <summary>
        /// UIを表示する
        /// </summary>
        public abstract void Show(EventData data);
        protected override string[] GetRequiredAssetBundles()
        {
            return new string[] { };
        }

        protected override IEnumerator Initialize()
        {
            yield return null;
        }

        protected override void Release()
        {
        }



    }

}
