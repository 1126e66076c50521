/*
 * Base for one item of an ElementList. It holds its data, tracks whether it is selected, and can
 * expose a long-press stream. Subclasses draw the data in SetData and Clear. They change their
 * look by overriding Select, and they call the base so Selected stays in step.
 */
using UnityEngine;

namespace Brasatia.Common
{
    /// <summary>
    /// ElementListに並ぶ１件分の基底　Dataを持ち、選択状態を切り替える
    /// </summary>
    public abstract class Element<T> : MonoBehaviour
    {
        public T Data { get; set; }

        /// <summary>選択中か　Selectで切り替わる</summary>
        public bool Selected { get; private set; }

        /// <summary>
        /// 初期化　生成直後にElementListから一度呼ばれる
        /// </summary>
        public virtual void Initialize()
        {
            Selected = false;
        }

        /// <summary>
        /// データをセットして表示する
        /// </summary>
        public abstract void SetData(T data);

        /// <summary>
        /// クリア
        /// </summary>
        public abstract void Clear();

        /// <summary>
        /// 選択状態の切り替え　見た目はサブクラスで変える
        /// </summary>
        public virtual void Select(bool val)
        {
            Selected = val;
        }

        /// <summary>
        /// 長押しの通知　ObservableButtonLongDownTriggerが無ければ付ける
        /// </summary>
        public System.IObservable<long> GetLongAsObservable()
        {
            // The trigger is added only when missing, so repeated calls reuse one component
            // instead of stacking triggers.
            var trigger = GetComponent<ObservableButtonLongDownTrigger>();
            if (trigger == null)
            {
                trigger = gameObject.AddComponent<ObservableButtonLongDownTrigger>();
            }
            return trigger.OnButtonLongDownAsObservable();
        }
    }
}
