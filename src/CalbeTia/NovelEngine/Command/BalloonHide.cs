/*
 * Removes one balloon from the log after a delay. Validate reads the balloon index and an optional
 * wait time. Both normal and forward runs start a coroutine that waits, then removes the balloon,
 * refits the list and raises the completion event itself.
 */
using UnityEngine;
using System.Collections;
using CalbeTia.NovelEngine.Data;

namespace CalbeTia.NovelEngine.Command
{
    /// <summary>
    /// ID:1
    /// 吹き出し非表示
    /// </summary>
    public class BalloonHide : AbstractCommand
    {
        /// <summary>
        /// スクロールリスト
        /// </summary>
        private RectTransform scrollList;

        /// <summary>
        /// 非表示対象の検索用インデックス
        /// </summary>
        private int index;

        /// <summary>
        /// 徐所要時間
        /// </summary>
        private float fadeTime;

        public override void Validate()
        {
            if (parameters.Length < 2)
            {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            // Validation fails when the log content has no children at all.
            scrollList = BalloonListManager.GetViewContent().GetComponent<RectTransform>();
            if (scrollList.childCount <= 0)
            {
                throw new UnityException("remove target is not found. textlist count is :" + scrollList.childCount);
            }
            index = int.Parse(parameters[1]);
            // The wait defaults to 1 second when no third field is given.
            fadeTime = parameters.Length > 2 ? float.Parse(parameters[2]) : 1.0f;
        }

        public override void CommandExecute()
        {
            // When the index is absent, nothing is started and autoCompleteEvent stays on, so
            // PostExecute completes the command at once.
            if (!BalloonListManager.Contains(this.index))
            {
                return;
            }

            // Completion moves from PostExecute to OnCompleteWait, which runs after the wait.
            this.autoCompleteEvent = false;
            StartCoroutine(deleteTextComponent(() => OnCompleteWait()));
        }

        public IEnumerator deleteTextComponent(System.Action onComplete)
        {
            yield return new WaitForSeconds(fadeTime);
            onComplete();
        }

        public override void CommandForward(bool screenUpdate)
        {
            // FORWARD, REWIND and SKIP all arrive here. Completion is raised from OnCompleteWait
            // even in SKIP, where PostExecute raises none.
            this.autoCompleteEvent = false;
            StartCoroutine(deleteTextComponent(() => OnCompleteWait()));
        }

        private void OnCompleteWait()
        {
            Debug.Log("finish tween");
            BalloonListManager.Remove(this.index);
            StartCoroutine(BalloonListManager.ChangeRect());
            InvokeCompleteEvent();
        }

        /// <summary>
        /// ルーティング用コマンド生成
        /// </summary>
        /// <returns></returns>
        public override string[] CreateRewindCommand()
        {
            // For every mode except REWIND, Execute builds this record before the balloon is
            // removed, so the stored text is still present. An index without stored text throws.
            var data = BalloonListManager.GetData(this.index);
            if (data == string.Empty)
            {
                throw new UnityException("cant create rewind command. command=" + string.Join(" ", parameters));
            }

            return data.Split('\t');
        }
    }
}
