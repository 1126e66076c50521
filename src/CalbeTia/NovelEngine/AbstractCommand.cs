/*
 * Base component for one script command. Initialize binds it to the shared Context, its parsed
 * parameters, a history tag and a completion handler. Execute then runs it in a given PlayMode: it
 * calls PreExecute, records a rewind entry in context.history unless rewinding, clears the message
 * box, runs the name plate fade, dispatches to CommandExecute, CommandAuto or CommandForward by
 * mode, and finishes with PostExecute. Subclasses that finish later set autoCompleteEvent to false
 * and call InvokeCompleteEvent themselves. Execute returns isPause so the caller can tell whether
 * the command asked to stop.
 */
using UnityEngine;
using System;
using CalbeTia.NovelEngine.Data;

namespace CalbeTia.NovelEngine
{
    /// <summary>
    /// コマンドクラスの基底
    /// </summary>
    public abstract class AbstractCommand : MonoBehaviour
    {
        /// <summary>
        /// 親コントローラー（ADVコントローラ）
        /// </summary>
        protected Context context = null;

        /// <summary>
        /// 履歴用にタグ情報
        /// </summary>
        protected string  historyTag = null;
        
        protected int     tweenId    = 0;
        /// <summary>
        /// Set by Execute to 5 for FORWARD and REWIND, and to 1 for every other mode.
        /// </summary>
        protected float   playSpeed  = 0;
        
        /// <summary>
        /// パラメーター
        /// </summary>
        public string[] parameters { get; protected set; }

        /// <summary>
        /// 行番号
        /// </summary>
        public int commandLine { get; protected set; }

        /// <summary>
        /// 終了時のイベント
        /// </summary>
        public event EventHandler onComplete;

        /// <summary>
        /// 実行が完了した時に自動でonCompleteを発行するかどうか
        /// </summary>
        protected bool autoCompleteEvent = true;

        /// <summary>
        /// 現在実行中の実行モード
        /// </summary>
        public PlayMode playMode { get; protected set; }

        /// <summary>
        /// 通常実行
        /// </summary>
        public abstract void CommandExecute();

        /// <summary>
        /// パース後のパラメーターをクラスに適応
        /// </summary>
        /// <param name="data">パラメーター</param>
        public void Initialize(
            Context      context, 
            string[]     data,
            string       historyTag,
            EventHandler handler
            )
        {
            this.context      = context;
            this.parameters   = data;
            // Reset on every Initialize; a subclass that finishes later turns it off while
            // executing.
            this.autoCompleteEvent = true;
            // Assigning the event from inside the class replaces any handler left from an earlier
            // Initialize, so only the given handler is notified.
            this.onComplete   = handler;
            this.isPause      = false;
            this.historyTag   = historyTag;
            this.tweenId      = 0;
            // The line is read from the context when the command is initialized, not when it is
            // executed.
            this.commandLine  = context.currentLine;
            Initialize();
        }

        /// <summary>
        /// オーバーライド用初期化メソッド
        /// </summary>
        protected virtual void Initialize()
        {
        }

        /// <summary>
        /// パラメーターの正当性をチェック
        /// </summary>
        public virtual void Validate()
        {
        }

        /// <summary>
        /// 停止中イベントの取り出し
        /// </summary>
        public bool isPause { get; protected set; }

        /// <summary>
        /// 自動実行
        /// </summary>
        public virtual void CommandAuto()
        {
            // By default auto mode behaves exactly like normal execution; subclasses override this
            // to differ.
            CommandExecute();
        }

        /// <summary>
        /// メッセージボックスでステップ毎に送る場合の処理。
        /// </summary>
        public virtual void CommandForward(bool screenUpdate)
        {
        }
        /// <summary>
        /// ルーイング（戻る）する場合の処理
        /// </summary>
        public virtual void CommandRewind(bool screenUpdate)
        {
        }

        /// <summary>
        /// 実行直前に呼ばれます
        /// </summary>
        public virtual void PreExecute(PlayMode mode)
        {
        }

        /// <summary>
        /// 実行直後に呼ばれます
        /// </summary>
        public virtual void PostExecute(PlayMode mode)
        {
            // Completion is not raised here in SKIP mode. A command that cleared autoCompleteEvent
            // must raise it itself, for example when its coroutine ends.
            if (mode != PlayMode.SKIP && autoCompleteEvent)
            {
                InvokeCompleteEvent();
            }
        }

        /// <summary>
        /// 終了時のイベント処理
        /// </summary>
        /// <param name="e"></param>
        protected void InvokeCompleteEvent(EventArgs e) 
        {
            if (onComplete != null)
            {
                // The handler receives this command as sender and EventArgs.Empty as arguments.
                onComplete(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// 終了時のイベント処理
        /// </summary>
        protected void InvokeCompleteEvent()
        {
            InvokeCompleteEvent(EventArgs.Empty);
        }

        /// <summary>
        /// ルーティング用コマンド生成
        /// </summary>
        /// <returns></returns>
        public virtual string[] CreateRewindCommand()
        {
            // By default the rewind record is the command's own parameters. Returning null or an
            // empty array makes Execute skip the history push.
            return parameters;
        }
        public bool Execute(PlayMode mode)
        {
            playMode  = mode;
            // Example: FORWARD gives 5 and NORMAL gives 1. The value is fixed for this run before
            // any hook sees it.
            playSpeed = mode == PlayMode.FORWARD || mode == PlayMode.REWIND ? 5f : 1f;

            PreExecute(mode);
            // A REWIND run pushes nothing, so replaying a history entry does not add another one.
            if (mode != PlayMode.REWIND)
            {
                // ロールバック用の記録を保存する
                string[] rewinds = CreateRewindCommand();
                if (rewinds != null && 0 < rewinds.Length) 
                {
                    // The record is stored under the context's current line at the moment of
                    // execution.
                    context.history.Push(context.currentLine, rewinds);
                }
            }
            if (NovelManager.MessageBox != null)
            {
                // The message text is cleared before every command, whatever its mode.
                NovelManager.MessageBox.text = string.Empty;
            }
            NamePlate.FadeEffect(mode, context);

            // Each listed mode maps to one handler. FORWARD and REWIND both call
            // CommandForward(true), and SKIP calls CommandForward(false) so the command advances
            // without a screen update.
            if (mode == PlayMode.NORMAL)
            {
                CommandExecute();
            }
            else if (mode == PlayMode.AUTO)
            {
                CommandAuto();
            }
            else if (mode == PlayMode.FORWARD)
            {
                CommandForward(true);
            }
            else if (mode == PlayMode.REWIND)
            {
                // 現在は Forward と同じ処理です
                CommandForward(true);
            }
            else if (mode == PlayMode.SKIP)
            {
                CommandForward(false);
            }
            PostExecute(mode);
            // Reports whether the command flagged a pause, for example through CommandCancel.
            return isPause;
        }

        /// <summary>
        /// 実行中のコマンドの停止を命令
        /// </summary>
        /// <returns>コマンドが停止したか</returns>
        public virtual bool CommandCancel(bool force = false) 
        { 
            // 停止していない
            isPause = true;
            // The base version only sets the pause flag and reports that nothing was stopped; the
            // force argument is not read here.
            return false; 
        }
        
        /// <summary>
        /// commandの表示
        /// </summary>
        public void DumpParameters()
        {
            // Logs one Debug.Log line per parameter, with its index and value.
            for (int i = 0; i < parameters.Length; ++i)
            {
                Debug.Log("index = " + i + " : value = " + parameters[i]);
            }
        }
    }
}
