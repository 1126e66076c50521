/*
 * Runs a novel script one line at a time. The singleton keeps a Context holding the script rows
 * and the current line, builds a command for the line through CommandFactory, and moves on when
 * the command reports back through OnCommandComplete. Initialize must run first: it stores the UI
 * references and hooks, sets up the layer and balloon managers, and resets objects and audio. The
 * play mode (NORMAL, SKIP, FORWARD, REWIND, AUTO) decides whether a command is read from the
 * script or popped from the history stack, and how play goes on after a command that pauses.
 * Restore rebuilds the scene from LayerManager data through the RestoreMethod table, then effects,
 * the UI frame and the message text for the current language.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Live2D.Cubism.Rendering;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine {
    using ApplicationUtility = CalbeTia.ApplicationUtility;

    /**
     * NovelEngine management class
     */
    public class NovelManager : CalbeTia.Object.SingletonMonoBehaviour<NovelManager> {

        /**
         * コマンド状態
         */
        private enum CommandState {
            /// <summary>
            /// CommandExecute builds a new command only in IDLE; in any other state it cancels the
            /// running command instead.
            /// </summary>
            IDLE = 1,       // 待機
            PAUSE = 2,      // 一時停止
            EXECUTE = 3,    // 実行中
        }

        /**
         * プレロード完了通知
         */
        public delegate void PreloadCompleteHandler(object sender, PreloadCompleteEventArgs e);

        /**
         * データ状態
         */
        public Context context { get; private set; }

        /**
         * 再生モード
         */
        public PlayMode playMode { get; private set; }

        /**
         * L2D表示モード
         */
        private CubismSortingMode? live2dSortingMode = null;

        /// <summary>
        /// These static shortcuts read the singleton's fields, which stay null until Initialize
        /// assigns them.
        /// </summary>
        public static Context Context {
            get { return Instance.context; }
        }

        public static PlayMode PlayMode {
            get { return Instance.playMode; }
        }

        public static CubismSortingMode? Live2dSortingMode {
            get { return Instance.live2dSortingMode; }
        }

        /// <summary>
        /// Sound types that AudioStop leaves playing; when it is null, AudioStop stops every sound
        /// with the parameterless SoundManager.Stop.
        /// </summary>
        List<CalbeTia.Sound.SoundType> ignoreStopSoundType = null;

        /**
         * 再生完了時に実行するコールバック
         */
        private event EventHandler OnComplete;

        /**
         * 自動再生停止を通知するイベント
         */
        private event EventHandler OnStopAutoPlay;

        /**
         * コマンド状態
         */
        private CommandState commandState;

        /**
         * 実行コマンド
         */
        public AbstractCommand currentCommand;

        /**
         * 名前プレート
         */
        protected UnityEngine.UI.Text namePlate;

        public static UnityEngine.UI.Text NamePlate {
            get { return Instance.namePlate; }
        }

        /**
         * メッセージボックス
         */
        protected UnityEngine.UI.Text messageBox;

        public static UnityEngine.UI.Text MessageBox {
            get { return Instance.messageBox; }
        }

        /**
         * 名前背景
         */
        protected GameObject nameBackground;

        public static GameObject NameBackground {
            get { return Instance.nameBackground; }
        }

        /**
         * 名前枠
         */
        protected Image nameImage;

        public static Image NameImage {
            get { return Instance.nameImage; }
        }

        /**
         * 前面マスク
         */
        protected GameObject scenarioMask;

        public static GameObject ScenarioMask {
            get { return Instance.scenarioMask; }
        }

        /**
         * 待機アニメーション
         */
        protected GameObject dialogIdle;

        public static GameObject DialogIdle {
            get { return Instance.dialogIdle; }
        }

        /// <summary>
        /// Hooks copied from NovelManagerArgs by Initialize, except SetReadLine; InitializeObjects
        /// and Restore check ShowUIFrame, HideBranchMenu and HideNameScreen for null before calling
        /// them.
        /// </summary>
        public System.Action<string, string[], string[]> ShowBranchMenu;
        public System.Action HideBranchMenu;
        public System.Action<bool> ShowUIFrame;
        public System.Action<int,int,int,int> SetReadLine;
        public System.Action ShowNameScreen;
        public System.Action HideNameScreen;
        public Func<string[], bool> CheckNameValidate;

        /**
         * リソースカウンタ
         */
        protected int resourceCounter = 0;

        /**
         * リソースアンロード閾値
         */
        protected const int RESOURCE_THRESHOLD = 10;

        /**
         * デバッグモード
         */
        public bool logging = false;

        /**
         * マスターセーブデータ
         */
        public static CalbeTia.NovelEngine.Data.GameData MasterSaveData = null;

        /**
         * 再生音声ID
         */
        protected List<string> playSEId = new List<string>();

        /**
         * 再生BGMのID
         * ポーズ時中断したBGMIDを保持する。
         */
        public static string IsPlayBGMId = null;

        /// <summary>
        /// Returns the singleton's list, not the list of the instance the property is read on.
        /// </summary>
        public List<string> IsPlaySEId
        {
            get
            {
                return Instance.playSEId;
            }
        }

        /**
         * MMLプレロード
         * @param array dataList コマンドリスト
         * @param UnityAction コールバック
         */
        public static IEnumerator Preload(List<string[]> dataList, PreloadCompleteHandler OnPreloadComplete) {
            // Lines whose first element is "BGM再生" or "SE再生" contribute their second element as an
            // id, so those rows need at least two entries.
            List<string> bgmList = new List<string>();
            List<string> seList = new List<string>();
            System.DateTime total = System.DateTime.Now;
            // Yields one frame before the scan, so the "fetch data" timing starts on the next
            // frame while the total timing includes the wait.
            yield return null;
            System.DateTime start = System.DateTime.Now;
            foreach (string[] data in dataList) {
                if ((data[0] == "BGM再生")) {
                    bgmList.Add(data[1]);
                } else if (data[0] == "SE再生") {
                    seList.Add(data[1]);
                }
            }
            DebugUtil.ElapsedTime(start, "NovelManager::Preload", "fetch data");
            start = System.DateTime.Now;
            // One frame is yielded for each collected id; with 3 BGM ids and 2 SE ids, the
            // coroutine spans six frames in all.
            foreach (string id in bgmList) {
                yield return null;
            }
            DebugUtil.ElapsedTime(start, "NovelManager::Preload", "bgm");
            start = System.DateTime.Now;
            foreach (string id in seList) {
                yield return null;
            }
            DebugUtil.ElapsedTime(start, "NovelManager::Preload", "se");
            DebugUtil.ElapsedTime(total, "NovelManager::Preload", "preload total");
            // The handler gets the singleton as sender and the unchanged list; a null handler
            // throws here.
            OnPreloadComplete(Instance, new PreloadCompleteEventArgs(dataList));
        }

        /**
         * 自由会話固有の復元方法
         */
        private Dictionary<string, System.Action<string[]>> RestoreMethod = new Dictionary<string, System.Action<string[]>>() {
            { "背景表示", Background.Restore },
            { "キャラクター表示", Character.Restore },
            { "キャラクター更新", Character.Update },
            { "カットイン表示", Cutin.Restore },
            { "シート表示", Sheet.Restore },
            { "スチル表示", Steel.Restore },
        };

        /**
         * 初期化
         * @param charId キャラクターID
         * @param storyId ストーリーID
         * @param scprictId スクリプトID
         * @param scriptData スクリプトデータ
         */
        public static void Initialize(NovelManagerArgs args) {
            // Each Initialize creates a fresh Context from the args, so line position and history
            // from a previous script are not kept in this field.
            Instance.context = new Context(args.charId, args.storyId, args.scenarioId, args.scenarioData, null);

            // The mode and state are reset so that the first Play or DoNext builds and runs a
            // command rather than cancelling one.
            Instance.playMode = PlayMode.NORMAL;
            Instance.commandState = CommandState.IDLE;

            // Update時に止めない音声タイプ
            Instance.ignoreStopSoundType = args.ignoreStopSoundType;

            // L2Dの表示順
            Instance.live2dSortingMode = args.live2dSortingMode;

            // ライフサイクル処理
            Instance.ShowBranchMenu = args.showBranchMenu;
            Instance.HideBranchMenu = args.hideBranchMenu;
            Instance.ShowUIFrame = args.showUIFrame;
            Instance.ShowNameScreen = args.showNameScreen;
            Instance.HideNameScreen = args.hideNameScreen;
            Instance.CheckNameValidate = args.checkNameValidate;

            // nameImage is taken from nameBackground's Image component and is null when no
            // background is given, which InitializeObjects checks.
            Instance.nameBackground = args.nameBakground;
            Instance.namePlate = args.namePlate;
            Instance.messageBox = args.messageBox;
            Instance.nameImage = Instance.nameBackground == null ? null : Instance.nameBackground.GetComponent<Image> ();
            Instance.scenarioMask = args.scenarioMask;
            Instance.dialogIdle = args.dialogIdle;

            // レイヤー初期化
            LayerManager.Initialize (args.parentCanvas);

            // 吹き出しリスト
            BalloonListManager.Initialize (args.parentListCanvas, args.parentContentTransform);

            // Plain assignment replaces any handlers from an earlier Initialize instead of adding
            // to them.
            Instance.OnComplete = args.onPlayComplete;
            Instance.OnStopAutoPlay = args.onStopAutoPlay;

            // 独自復元方法
            foreach (KeyValuePair<string, System.Action<string[]>> pair in args.restoreMethod) {
                // The indexer replaces a built-in entry with the same key and adds new keys; a
                // null args.restoreMethod would throw in the foreach.
                Instance.RestoreMethod[pair.Key] = pair.Value;
            }

            // A "NULL" command makes currentCommand non-null before the first Play, because Stop,
            // DoNext and ChangeLanguage dereference it.
            Instance.currentCommand = CommandFactory.Create(Instance.context, "NULL", new string[]{ "NULL" }, Instance.OnCommandComplete);
            // Called last, so the hooks and UI references it uses are already assigned.
            InitializeObjects();
        }

        public static void InitializeObjects() {
            // Resets the scene to a neutral state: effects stopped, frame, branch menu and name
            // screen hidden, name plate blanked, and audio stopped.
            Effect.Stop ();

            if (Instance.ShowUIFrame != null) {
                Instance.ShowUIFrame (false);
            }

            if (Instance.HideBranchMenu != null) {
                Instance.HideBranchMenu ();
            }

            if (Instance.HideNameScreen != null) {
                Instance.HideNameScreen ();
            }

            if (Instance.namePlate != null) {
                Instance.namePlate.text = string.Empty;
                // Alpha 0 hides the name text and the frame while keeping their colour white for
                // later fade-ins.
                Instance.namePlate.color = new Color (1f, 1f, 1f, 0f);
            }
            if (Instance.nameImage != null) {
                Instance.nameImage.color = new Color (1f, 1f, 1f, 0f);
            }
            AudioStop();
        }

        private static void AudioStop() {
            // For example, with an ignore list holding only BGM, every other SoundType value is
            // stopped one by one and BGM keeps playing.
            if ((Instance.ignoreStopSoundType != null)) {
                foreach (CalbeTia.Sound.SoundType type in Enum.GetValues(typeof(CalbeTia.Sound.SoundType))) {
                    if (!Instance.ignoreStopSoundType.Contains(type)) {
                        CalbeTia.Sound.SoundManager.Stop (type);
                    }
                }
            } else {
                CalbeTia.Sound.SoundManager.Stop ();
            }
        }

        /**
         * 再生開始
         */
        public static void Play() {
            // 状態をIDLEに切り替える
            Instance.commandState = CommandState.IDLE;

            // Forcing IDLE makes CommandExecute run the command at the current line instead of
            // cancelling the one in progress.
            Instance.CommandExecute ();
        }

        /**
         * 再生停止
         */
        public static void Stop() {
            // 実行中のコマンド終了
            Instance.currentCommand.CommandCancel (true);

            // Audio is stopped after the cancel, with the same ignore list as InitializeObjects.
            AudioStop();
        }

        /**
         * 次のライン
         */
        public static bool DoNext() {
            if (Instance.context == null) {
                return false;
            }
            // コマンド完了していた場合終了
            if (Instance.context.isComplete) {
                // At the end of the script the mode goes back to NORMAL before OnComplete fires,
                // so handlers see normal play.
                Instance.playMode = PlayMode.NORMAL;
                Instance.Complete ();
                return false;
            }

            // The voice of the previous line is cut before any other check, including when play
            // stops below.
            stopAudio ();

            Debug.Log ("currentLine:" + Instance.context.currentLine + " totalLine:" + Instance.context.totalLine);
            // リライン時のスタートライン設定
            if (Instance.playMode == PlayMode.REWIND && Instance.context.currentLine < 0) {
                Instance.Log (string.Format("NovelManager.DoNext : stop rewind play line = {0}", Instance.context.currentLine));
                Instance.context.namePlate = string.Empty;
                return false;
            }
            if (Instance.playMode == PlayMode.FORWARD) {
                // A result of -2 skips the check and play goes on. A result of -1, or a line not
                // yet read, ends forward play: audio is restored, OnStopAutoPlay is raised and the
                // mode returns to NORMAL.
                int nextLine = TextUtil.GetNextTextCommand (Instance.context);
                if (nextLine != -2) {
                    if (nextLine == -1 || !Instance.context.IsReadLine (nextLine)) {
                        Instance.Log (string.Format ("NovelManager.DoNext : stop foward play line = {0}", Instance.context.currentLine));
                        RestoreAutoPlay ();
                        Instance.OnStopAutoPlay(Instance, EventArgs.Empty);
                        StopAutoPlay ();
                        return false;
                    }
                }
            } else {
                // Outside forward play, a negative line is pinned to 0 with a blank name plate, so
                // the script restarts from its first row.
                if (Instance.context.currentLine < 0) {
                    Instance.context.currentLine = 0;
                    Instance.context.namePlate = string.Empty;
                }
            }
            Instance.CommandExecute ();
            // The return value reflects the command built by CommandExecute; if that call only
            // cancelled a running command, it is the earlier command's pause flag.
            return !Instance.currentCommand.isPause;
        }

        /// <summary>
        /// When the lip-sync object exists, its AudioSource is stopped directly and SoundManager's
        /// voice channel is left alone; that object must carry an AudioSource component.
        /// </summary>
        public static void stopAudio() {
            //リップシンク中なら対象オブジェクト（追加コンポーネント）を取得し音声を停止する
            GameObject adv_lipsync = GameObject.Find(NovelEngineConfigure.ADV_LIPSYNC_OBJ_NAME);
            if (adv_lipsync != null) {
                AudioSource boyAudioSource = adv_lipsync.GetComponent<AudioSource>();
                boyAudioSource.Stop();
            } else {
                CalbeTia.Sound.SoundManager.Stop(CalbeTia.Sound.SoundType.VOICE);
            }
        }

        /**
         * 完了処理
         */
        public void Complete() {
            if (OnComplete != null) {
                OnComplete.Invoke(this, EventArgs.Empty);
                // Removing the delegate from itself leaves the event null, so the handlers fire
                // once until Initialize assigns them again.
                OnComplete -= OnComplete;
            }
        }

        // === コマンド実行 ===
        // BaseCommandのOnCompleteメソッドをセットしているので、コマンド終了時にOnCommandCompleteが呼ばれる
        public void CommandExecute() {
            // コマンド実行中
            if (commandState != CommandState.IDLE) {
                // 現在実行中のコマンドを終了
                currentCommand.CommandCancel(false);
                // A call made while a command runs only cancels it; no new command is built in
                // this call.
                return;
            }

            // コマンドタイプ / 履歴から取得したパラメータでCommandFactory.Createを実行
            string[] commandText;
            // Outside rewind, the command text is the script row at currentLine.
            if (playMode != PlayMode.REWIND) {
                // 現在実行行のスクリプトテキストの配列をセット
                commandText = context.scriptData[context.currentLine];
            } else {
                // ヒストリーから実行する
                string[] history = context.history.Pop();
                // History entries hold the line number first and then the command text; for
                // example ["12","A","B"] sets currentLine to 12 and commandText to ["A","B"].
                context.currentLine = int.Parse(history[0]);
                commandText = new string[history.Length - 1];
                System.Array.Copy(history, 1, commandText, 0, history.Length - 1);
            }

            // リソースカウンタがしきい値に達したらリセット
            if (resourceCounter >= RESOURCE_THRESHOLD) {
                Log("Unload Unused Assets");
                resourceCounter = 0;
            } else {
                resourceCounter++;
            }

            try {
                // The first element selects the command type, and the whole row becomes its
                // parameters; OnCommandComplete is passed as the completion callback.
                currentCommand = CommandFactory.Create(context, commandText[0], commandText, OnCommandComplete);
                currentCommand.Validate ();
                // EXECUTE is set before Execute, so a CommandExecute call made while the command
                // runs cancels it rather than starting another; OnCommandComplete sets IDLE again.
                commandState = CommandState.EXECUTE;
                currentCommand.Execute(playMode);
                // フリックや自動再生の場合、Complete状態になるまでループする
                if (playMode != PlayMode.NORMAL) {
                    // In every mode but NORMAL, the state returns to IDLE right after Execute, so
                    // the next DoNext can build a command without waiting for completion.
                    commandState = CommandState.IDLE;
                }
            } catch (UnityException e) {
                DebugUtil.LogError("currentLine = " + context.currentLine + " : command = " + string.Join(" ", commandText));
                DebugUtil.LogError(e.Message);
                throw;
            }
        }

        // === コマンド完了 ===
        public void OnCommandComplete(object obj, EventArgs e) {
            // The sender must be the AbstractCommand that finished; its isPause flag and
            // parameters decide what happens next.
            AbstractCommand command = obj as AbstractCommand;

            // コマンドの状態をアイドルにして、次のラインへ
            commandState = CommandState.IDLE;

            // 巻き戻し時は前の行へ戻る
            if (playMode != PlayMode.REWIND) {
                // Every mode but REWIND advances one row; REWIND steps back one row.
                context.currentLine++;
            } else {
                if (context.currentLine <= 0) {
                    Instance.Log (string.Format("NovelEngine.OnCommandComplete : stop rewind play line = {0}", Instance.context.currentLine));
                    InitializeObjects ();
                    context.currentLine = 0;
                    context.namePlate = string.Empty;
                    OnStopAutoPlay (this, EventArgs.Empty);
                    StopAutoPlay ();
                    return;
                } else {
                    context.currentLine--;
                }
            }

            // ウェイトをかける場合はpauseフラグを立てて次の行へ進まずループを抜ける
            if (!command.isPause) {
                // A command that does not pause chains straight into DoNext, so runs of such lines
                // execute in one call stack until a pausing command appears.
                DoNext();
            } else {
                // A paused command in one of the four text-like types continues after a delay: 3
                // seconds in AUTO, 0.1 seconds in FORWARD and REWIND. Other paused commands stop
                // auto play; in NORMAL and SKIP, play waits for an outside DoNext.
                if (playMode == PlayMode.AUTO) {
                    if (command.parameters[0] == "テキスト"
                        || command.parameters[0] == "テキスト2"
                        || command.parameters[0] == "吹き出し表示"
                        || command.parameters[0] == "ボイステキスト" )
                    {
                        // The coroutine runs on this MonoBehaviour and discards DoNext's boolean
                        // result.
                        StartCoroutine(Wait(3.0f, DoNext));
                    } else {
                        OnStopAutoPlay(this, EventArgs.Empty);
                        StopAutoPlay ();
                    }
                } else if (playMode == PlayMode.FORWARD) {
                    if (command.parameters[0] == "テキスト"
                        || command.parameters[0] == "テキスト2"
                        || command.parameters[0] == "吹き出し表示"
                        || command.parameters[0] == "ボイステキスト")
                    {
                        StartCoroutine(Wait(0.1f, DoNext));
                    } else {
                        RestoreAutoPlay ();
                        OnStopAutoPlay(this, EventArgs.Empty);
                        StopAutoPlay ();
                    }
                } else if (playMode == PlayMode.REWIND) {
                    if (command.parameters[0] == "テキスト"
                        || command.parameters[0] == "テキスト2"
                        || command.parameters[0] == "吹き出し表示"
                        || command.parameters[0] == "ボイステキスト")
                    {
                        StartCoroutine(Wait(0.1f, DoNext));
                    }
                }
            }
        }

        /// <summary>
        /// Waits the given seconds in scaled time, then runs the action once.
        /// </summary>
        private IEnumerator Wait(float waitTime, Func<bool> action) {
            yield return new WaitForSeconds(waitTime);
            action();
        }

        // 言語を変更する
        public static void ChangeLanguage(SystemLanguage lang) {
            // ラインのメッセージを一気に切り替える
            string message = string.Empty;
            // Each message row holds the speaker name in column 1 and the text for a language in
            // column langNo + 1.
            int langNo = Localization.LangToIndex(lang);
            // メッセージ行を順に処理する
            foreach (int index in Instance.context.messageList) {
                // MML読み込み
                string[] data = Instance.context.scriptData[index];
                // 文章は改行で連結
                message += (message.Length != 0 ? "\n" : string.Empty) + data[langNo + 1];
                // （主人公以外の）名前を指定していたら、現在再生中のものを変更
                if (data[1].Length > 0 && data[1] != "主人公") {
                    Instance.namePlate.text = Name.GetText(data[1], lang);
                }
            }

            // 現在の行のコマンドがテキストなら現在の表示を取り消して、途中から始める
            if (message.Length > 0) {
                // A running text command is cancelled before the box is rewritten with the full
                // message in the new language.
                if (Instance.currentCommand.parameters[0] == "テキスト" ||
                Instance.currentCommand.parameters[0] == "テキスト2")
                {
                    Instance.currentCommand.CommandCancel(false);
                }

                // The joined text goes through Hyphenation.TextChange with the message box before
                // it is shown.
                string tMessage = CalbeTia.Text.Hyphenation.TextChange(MessageBox, message);
                Instance.messageBox.text = tMessage;
                AdjustMessageBox(tMessage);
            }

        }

        // === 分岐選択結果 ===
        public static void SelectBranchMenu(string branchId, int selectId, string label) {
            // The choice is recorded in the story, its friendship point is stored, the line moves
            // past the menu row, Jump repositions the context at the label, and the next command
            // runs at once.
            Instance.context.Story.SetBranchResult (branchId, selectId, true);

            // 分岐情報からポイントを算出してセット
            var point = Branch.GetPoint (branchId, selectId);
            Instance.context.uppedFriendly = point;

            // 次のラインからスタートするようにセット
            Instance.context.currentLine += 1;

            // 指定したラベルにジャンプする
            NovelEngine.Command.BranchMenu.Jump(Instance.context, label);

            // 状態をIdleに切り替えて次のラインへ進める
            Instance.commandState = CommandState.IDLE;
            Instance.CommandExecute();
        }

        // === スキップ ===
        public static void Skip(int line) {
            if (line >= Instance.context.scriptData.Count) {
                line = Instance.context.scriptData.Count - 1;
            }
            Instance.context.currentLine = 0;
            Instance.playMode = PlayMode.SKIP;
            // Play runs row 0 in SKIP mode before the loop starts.
            Play();
            while (Instance.context.currentLine <= line) {
                if (!DoNext()) {
                    break;
                }
                // Each pass also moves currentLine on by one, on top of any advance made by
                // OnCommandComplete.
                Instance.context.currentLine++;
            }
            // Steps back one row after the loop leaves, whether it passed the target or stopped on
            // a false DoNext.
            Instance.context.currentLine--;

            // The mode returns to NORMAL after the skip, whatever DoNext changed along the way.
            Instance.playMode = PlayMode.NORMAL;
        }

        // === 自動再生再開処理 ===
        private static void RestoreAutoPlay() {
            // BGM
            if (Instance.context.current.bgmId != string.Empty) {
                // BGM
                if (Instance.context.current.bgmId != IsPlayBGMId) {
                }
            }
            else {
                // With no BGM id in the context's current state, the BGM channel is stopped.
                CalbeTia.Sound.SoundManager.Stop(CalbeTia.Sound.SoundType.BGM);
            }

            if (Instance.context.current.seId.Count > 0) {
                // SE
                foreach (string str in Instance.context.current.seId) {
                    List<string> list = Instance.IsPlaySEId;
                    if (list.Count > 0) {
                        if (list.IndexOf(str) != -1) {
                        }
                    }
                }
            }  else {
                // With no SE ids in the current state, the SE channel is stopped.
                CalbeTia.Sound.SoundManager.Stop (CalbeTia.Sound.SoundType.SE);
            }
        }

        // === レイヤー初期データの復元処理 ===
        public static void Restore() {
            // 背景 : Index 1
            string[] layerData = LayerManager.GetData(1).Split(new char[]{ '\t' });
            // Layer data is a tab-separated row whose first field is the command name; an empty
            // string splits to [""] and is skipped.
            if (layerData.Length > 1 || layerData[0] != string.Empty) {
                Instance.RestoreMethod["背景表示"](layerData);
            }

            // スチル : Index 501
            layerData = LayerManager.GetData(501).Split(new char[]{ '\t' });
            if (layerData.Length > 1 || layerData[0] != string.Empty) {
                Instance.RestoreMethod["スチル表示"](layerData);
            }

            // キャラクター : Index 99XX, シート : Index 70X, カットイン : Index 10XX
            string[] characterNames = { "キャラクター表示", "シート表示", "カットイン表示", "キャラクター更新" };
            // LayerInfoを複製
            Dictionary<float, LayerInfo> sortLayers = LayerManager.Layers.ToDictionary(pair => pair.Key, pair => pair.Value);
            // Enumerating a copy keeps the loop valid if the restore calls change
            // LayerManager.Layers.
            foreach (KeyValuePair<float, LayerInfo> pair in sortLayers) {
                if (pair.Value.data == string.Empty) {
                    continue;
                }
                layerData = pair.Value.data.Split(new char[]{ '\t' });
                // 制御対象のキャラクター種類でなければスキップ
                if (System.Array.IndexOf(characterNames, layerData[0]) < 0) {
                    continue;
                }

                // A "キャラクター更新" row stored as data is not replayed from data; updates are taken
                // from the effect field and applied after the layer's own restore.
                if (layerData [0] != "キャラクター更新") {
                    if (Instance.RestoreMethod.ContainsKey (layerData [0])) {
                        Instance.RestoreMethod [layerData [0]] (layerData);
                    }
                }

                if (pair.Value.effect == string.Empty) {
                    continue;
                }
                layerData = pair.Value.effect.Split(new char[]{ '\t' });
                if (layerData[0] == "キャラクター更新") {
                    Instance.RestoreMethod ["キャラクター更新"] (layerData);
                }
            }

            // The sort order is rebuilt once, after all layers are restored.
            LayerManager.UpdateSort();

            // 炎
            if (Instance.context.current.effectFire) {
                Effect.FireStart();
            }
            // 雨
            if (Instance.context.current.effectRain.Length > 0) {
                // Fields 1 and 2 are parsed as floats with the current culture, so effectRain
                // needs at least three entries.
                Effect.RainStart(float.Parse(Instance.context.current.effectRain[1]), float.Parse(Instance.context.current.effectRain[2]));
            }
            // 雪
            if (Instance.context.current.effectSnow) {
                Effect.SnowStart();
            }

            // UIフレーム
            if (Instance.ShowUIFrame != null) {
                if (Instance.context.current.showUI) {
                    Instance.ShowUIFrame(true);
                } else {
                    Instance.ShowUIFrame(false);
                }
            }

            // The language is applied last, so the message box and name plate match the system
            // language.
            ChangeLanguage (ApplicationUtility.systemLanguage);
        }

        // === 自動再生停止 ===
        public static void StopAutoPlay() {
            // Only the mode changes; a command already running is left alone.
            Instance.playMode = PlayMode.NORMAL;
        }

        /**
         * カーソル先の会話行のコマンドが自動再生する会話か？
         */
        public static bool ValidateAutoPlay() {
            // Unlike DoNext's forward check, -1 here allows auto play rather than stopping it.
            int nextLine = TextUtil.GetNextTextCommand (Instance.context);
            return nextLine == -1 || Instance.context.IsReadLine (nextLine);
        }

        /**
         * フォワード再生開始
         */
        public static void ForwardStart(){
            Instance.playMode = PlayMode.FORWARD;
            DoNext ();
        }

        /**
         * リワード再生開始
         */
        public static void RewindStart() {
            --Instance.context.currentLine;
            Instance.playMode = PlayMode.REWIND;
            DoNext();
        }

        /**
         * オート再生開始
         */
        public static void AutoStart() {
            Instance.playMode = PlayMode.AUTO;
            DoNext();
        }

        /**
         * オート再生停止
         */
        public static void AutoStop() {
            // FORWARD and REWIND restore audio; REWIND also pops one history entry and returns to
            // that entry's line.
            if ((Instance.playMode == PlayMode.FORWARD) || (Instance.playMode == PlayMode.REWIND)) {
                RestoreAutoPlay ();
            }
            if (Instance.playMode == PlayMode.REWIND) {
                string[] history	= Instance.context.history.Pop();
                Instance.context.currentLine	= int.Parse(history[0]);
                string[] scriptData	= new string[history.Length - 1];
                System.Array.Copy(history, 1, scriptData, 0, history.Length - 1);
                // For example, an entry ["7","キャラクター更新"] leaves the line at 6.
                if (scriptData[0] == "キャラクター更新") {
                    Instance.context.currentLine--;
                }
            }
            Instance.playMode = PlayMode.NORMAL;
        }

        public static void AdjustMessageBox(string str) {
        }


        // === 情報解放 ===
        public static void Release() {
            // Unloads the four content singletons, resets every LeanTween tween and removes the
            // layers.
            CutinImpl.Instance.Unload();
            SteelImpl.Instance.Unload();
            BackgroundImpl.Instance.Unload();
            CharacterImpl.Instance.Unload();

            // 削除
            LeanTween.reset();
            LayerManager.Remove();
        }

        /// <summary>
        /// Writes only when logging is true, tagged "NovelManager".
        /// </summary>
        private void Log(string message) {
            if (logging) {
                Debug.unityLogger.Log ("NovelManager", message);
            }
        }
    }
}
