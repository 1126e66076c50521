/*
 * Shows a voiced line and types its text. The voice clip from the character's sound bundle plays
 * through the lip-sync AudioSource and drives the Live2D mouth when the model is found on its
 * layer. In normal runs completion comes from the typewriter as in TextBase, and the voice ending
 * only logs. In auto runs the typewriter has no callback, and completion is raised when the voice
 * ends. PlayCallback waits for playback to stop, and cancel stops the typing, the audio and that
 * wait.
 */
using UnityEngine;
using UnityEngine.UI;
using CalbeTia.Sound;
using CalbeTia.Text;
using Live2D.Cubism.Framework.MouthMovement;

namespace CalbeTia.NovelEngine.Command {

    /// <summary>
    /// ボイス付きシナリオ表示
    /// </summary>
    public class VoiceText : TextBase {

        int layerCode;
        int character_id;
        string voiceId;
        string name;
        string text;

        string prefabname;

        GameObject layer;

        CubismAudioMouthInput input;
        CubismMouthController mouth;

        AudioSource audioSource;
        Coroutine coroutine;
        int playSoundId = -1;

        //------------------------------------------------------------
        #region TextBase member function.

        /// <summary>
        /// バリデートチェック
        /// </summary>
        public override void Validate() {

            // Six entries: name, layer code, prefab name, voice ID, speaker name and text. This
            // replaces TextBase's per-language length rule.
            if (parameters.Length != 6) {
                Debug.Log("parameters.length:" + parameters.Length);
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            this.layerCode = int.Parse(this.parameters[1]);
            this.prefabname = this.parameters[2];

            // prefabnameの形式が、"1_body01"のような形式と"1"のような形式が二種類ある。
            if (prefabname.Contains("_"))
            {
                // The character ID is the number before the first underscore, so "1_body01" gives
                // 1; without an underscore it is the whole name, so "12" gives 12.
                character_id = int.Parse(prefabname.Substring(0, prefabname.IndexOf('_')));
            }
            else
            {
                character_id = int.Parse(prefabname);
            }
            this.voiceId = this.parameters[3];
            this.name = this.parameters[4];
            this.text = this.parameters[5];
            
            this.layer = null;
            this.audioSource = null;
            // If a previous run left a lip-sync input, the mouth is closed and the input detached
            // before the references are dropped.
            if (input != null)
            {
                mouth.MouthOpening = 0;
                input.AudioInput = null;
            }
            this.input = null;
            this.mouth = null;
            this.coroutine = null;
        }

        /// <summary>
        /// テキスト表示
        /// </summary>
        public override void CommandExecute() {

            // Voice and text start together; the voice callback only logs, so the typewriter's
            // completion ends the command.
            GameObject target = GetPrefabChar();
            this.VoicePlay(target, () =>
            {
                Debug.Log("finish sound play");
            });

            this.Execute(true, NovelEngineConfigure.ADV_TEXT_SPEED);
        }


        /// <summary>
        /// スキップ実行
        /// </summary>
        public override void CommandForward(bool screenUpdate) {
            if (screenUpdate == true) {
                // メッセージ表示
                this.Execute(false, 0);
            } else {

                this.isPause = false;

                // メッセージログ用の情報を初期化
                MessageListClear();

                // メッセージログ作成
                context.messageList.Add(context.currentLine);

            }
        }

        /// <summary>
        /// 巻き戻し実行
        /// </summary>
        public override void CommandRewind(bool screenUpdate) {
            if (screenUpdate == true) {
                this.Execute(false, 0);
            }
        }

        /// <summary>
        /// 中断
        /// </summary>
        /// <returns></returns>
        public override bool CommandCancel(bool force = false) {

            // Base handling first finishes or disables the typewriter.
            base.CommandCancel(force);

            // ボイス再生停止
            if (audioSource == null) {
                // With no lip-sync source picked up, the voice channel of SoundManager is stopped
                // instead.
                SoundManager.Stop(SoundType.VOICE);
            } else {
                this.audioSource.Stop();
            }

            if (coroutine != null)
            {
                this.StopCoroutine(coroutine);
            }

            return true;
        }

        /// <summary>
        /// 自動実行
        /// </summary>
        public override void CommandAuto() {

            // Auto mode picks the Live2D layer from the command's own layer code, not from the
            // name plate as Execute does.
            L2DActiveChange(this.layerCode);

            Debug.Log("text:CommandAuto");

            string wrktext = this.PrepareText();

            // テキスト余白サイズ設定
            NovelManager.AdjustMessageBox(wrktext);

            // The command completes from the voice callback below, so automatic completion is off
            // and the typewriter gets no callback.
            this.autoCompleteEvent = false;

            Debug.Log("CommandAuto:startText");
            // Unlike DoTypeWriter, this leaves textStatus, the idle indicator and the message log
            // untouched, so IsPlayText stays false.
            this.DoTypeWriterAuto(wrktext, NovelEngineConfigure.ADV_TEXT_SPEED);

            GameObject target = GetPrefabChar();
            Debug.Log("startVoice");
            this.VoicePlay(target, () =>
            {
                Debug.Log("finish voice");
                this.InvokeCompleteEvent();
            });

        }

        /// <summary>
        /// Same append rule as DoTypeWriter, so box "abc" plus "de" gives "abc\nde" with 3, but the
        /// completion callback is null.
        /// </summary>
        protected void DoTypeWriterAuto(string text, int textSppeed)
        {
            // テキスト表示演出オブジェクト
            var typeWriter = this.gameObject.GetComponent<TypeWriter>();
            if (typeWriter == null)
            {
                typeWriter = this.gameObject.AddComponent<TypeWriter>();
            }

            UnityEngine.UI.Text messageBox = NovelManager.MessageBox;
            string combined = messageBox.text.Length == 0 ? text : messageBox.text + "\n" + text;
            typeWriter.Initialize(ref messageBox, combined, textSppeed, messageBox.text.Length, null);
            typeWriter.Play();
        }

        protected override string PrepareText()
        {
            // Uses the text field from Validate directly, so the user-name replacement and
            // language lookup in TextBase.PrepareText do not apply.
            return CalbeTia.Text.Hyphenation.TextChange(NovelManager.MessageBox, this.text);
        }

        #endregion

        /// <summary>
        /// Waits for the voice to end, then calls the callback once. With a null source it polls
        /// SoundManager's voice channel every frame. Otherwise it checks the audioSource field
        /// after each fixed update and waits one more frame before calling back. VoicePlay always
        /// passes a source.
        /// </summary>
        private System.Collections.IEnumerator PlayCallback(AudioSource source, System.Action callback) {

            // ソースだけが指定された場合は、リップシンクで取得したソース
            //     RESOUCE_ID_LIPSYNCを監視し続ける
            if (source == null) {

                // 再生が終わるまで待つ
                while (SoundManager.IsPlaying(SoundType.VOICE) == true) {
                    yield return null;
                }

                callback();

            } else {

                // 処理をスキップ
                while (true) {
                    yield return new WaitForFixedUpdate();
                    // 再生が終了したら処理を抜ける
                    if (audioSource != null && audioSource.isPlaying == false) {
                        yield return null;
                        callback();
                        break;
                    }
                }
            }
            yield break;
        }


        /// <summary>
        /// 表示するキャラクターを取得する
        /// </summary>
        /// <returns></returns>
        private GameObject GetPrefabChar() {

            // Returns null when the layer code is not positive, LayerManager has no object for the
            // layer, or the character ID is not positive; VoicePlay then plays the clip without
            // lip sync.
            GameObject obj = null;
            if (layerCode > 0) {
                // layerをキーにオブジェクトを取得する
                float layerKind = 400f + layerCode;
                this.layer = LayerManager.Get(layerKind);
            }

            if (layer != null && character_id > 0) {
                // 名前をキーに実態を取得
                string findname;
                // The expected child name is built from the prefab name: "1_body01" becomes
                // "00001_body01_prefab(Clone)", and "12" becomes "00012_prefab(Clone)".
                if(prefabname.Contains("_")) {
                    // APIのprefab_nameは %05d_%s_prefab(Clone)の形式で返っている
                    int _id = int.Parse(prefabname.Substring(0, prefabname.IndexOf('_')));
                    string add = prefabname.Substring(prefabname.IndexOf('_') + 1);
                    findname = string.Format("{0:D5}_{1}_prefab(Clone)", _id, add);
                } else {
                    findname = string.Format("{0:D5}_prefab(Clone)", character_id);
                }
                // Only the layer's first child is checked, and a different name throws instead of
                // searching further.
                obj = layer.transform.GetChild(0).gameObject;
                if(obj.name != findname) {
                    throw new UnityException("target character is not found. char_id = " + character_id);
                }
            }

            return obj;
        }


        /// <summary>
        /// Loads the clip named by voiceId from the character's sound bundle into the AudioSource
        /// on the object found by the lip-sync name. It plays the clip and starts PlayCallback,
        /// which calls callBack when playback stops.
        /// </summary>
        public void VoicePlay(GameObject targetPrefab, System.Action callBack) {

            if (targetPrefab != null) {

                // モデルにアタッチされているモデルを分解して取得
                // キャラクタのモーションを操作する
                this.input = targetPrefab.GetComponent<CubismAudioMouthInput>();
                this.mouth = targetPrefab.GetComponent<CubismMouthController>();

                var seSource = GameObject.Find(NovelEngineConfigure.ADV_LIPSYNC_OBJ_NAME);
                audioSource = seSource.GetComponent<AudioSource>();

                // オーディオクリップ直接入力へ
                audioSource.clip = AssetBundleManager.LoadAsset<AudioClip>(NovelEngineConfigure.ADV_BUNDLE_ID_CHARACTER_SOUNDS(character_id), this.voiceId);

                // キャラクター側に生成されているAudioSourceを取得
                this.input.AudioInput = audioSource;

                // 口の開く倍率を操作する
                input.Gain = 5.0f;
                input.Smoothing = 0.5f;

                // 再生
                this.input.AudioInput.Play();

                // The lip-sync input is detached once playback ends, before the caller's callback
                // runs.
                this.coroutine = this.StartCoroutine(this.PlayCallback(audioSource, () => {

                    // リップシンク用のソースを破棄
                    if (this.input != null) {
                        this.input.AudioInput = null;
                    }

                    callBack();
                }));

            } else {

                var seSource = GameObject.Find(NovelEngineConfigure.ADV_LIPSYNC_OBJ_NAME);
                audioSource = seSource.GetComponent<AudioSource>();

                // オーディオクリップ直接入力へ
                audioSource.clip = AssetBundleManager.LoadAsset<AudioClip>(NovelEngineConfigure.ADV_BUNDLE_ID_CHARACTER_SOUNDS(character_id), this.voiceId);
                // Without a model, the source is rewound and set not to loop, so PlayCallback sees
                // it stop.
                audioSource.time = 0.0f;
                audioSource.loop = false;
                audioSource.Play();

                this.coroutine = this.StartCoroutine(this.PlayCallback(audioSource, callBack));
            }



        }
    }

}
