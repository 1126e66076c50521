/*
 * Fades out and removes character layers, either the single layer 300 + code or, with code 0,
 * every character layer from 300 to 900. CommandExecute collects every Image under the chosen
 * layers and runs a LeanTween from 1 to 0 whose value becomes their alpha; OnCompleteTween then
 * removes the layers and reports completion. Skipping removes them at once, cancelling stops the
 * tween and completes immediately, and the rewind pushes the stored show parameters of each
 * affected layer into history.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace CalbeTia.NovelEngine.Command
{
    public class CharacterHide : AbstractCommand
    {
        //	cmd.params[1]  キャラクタを表示するレイヤーのID
        private float layerId;
        private int layerCode;
        private Image[] images;
        private float fadeTime;
        private float animeSpeed;

        public CharacterHide() : base()
        {
        }

        public override void Validate()
        {
            // エラーチェック
            //	cmd.params[1]  キャラクタを表示するレイヤーのID

            if (parameters.Length > 3)
            {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            // Code 2 maps to layer 302; a missing fade defaults to 0.3, and more than three fields
            // are rejected by the check above.
            layerCode = int.Parse(parameters[1]);
            layerId = 300f + layerCode;
            fadeTime = parameters.Length >= 3 ? float.Parse(parameters[2]) : 0.3f;
            animeSpeed = 1.0f;
        }

        public override void CommandExecute()
        {
            // images is rebuilt on every execute, so a re-run never keeps images from layers
            // hidden earlier.
            images = new Image[0];
            //画像を非表示にすることで、動作を遅延させる
            Dictionary<float, LayerInfo> characterLayers;
            if (layerCode == 0)
            {
                characterLayers = LayerManager.Fetch(300f,
                    900f, LayerItem.CHARACTER);
            }
            else
            {
                characterLayers = LayerManager.Fetch(layerId, layerId, LayerItem.CHARACTER);
            }

            foreach (KeyValuePair<float, LayerInfo> kv in characterLayers)
            {
                var texts = kv.Value.obj.GetComponentsInChildren<Image>();
                var offset = images.Length;
                // Each layer's images are appended: the array grows by that layer's count and the
                // new images are copied into the tail, keeping earlier layers' images in place.
                Array.Resize(ref images, images.Length + texts.Length);
                Array.Copy(texts, 0, images, offset, texts.Length);
            }

            LayerManager.UpdateSort();
            // With autoCompleteEvent off, the command finishes only when OnCompleteTween calls
            // InvokeCompleteEvent.
            autoCompleteEvent = false;
            // The duration is fadeTime / animeSpeed, and Validate fixes animeSpeed at 1, so the
            // default 0.3 gives 0.3 seconds.
            tweenId = LeanTween
                .value(gameObject, (f, r) => UpdateValue(f, r), 1.0f, 0.0f, fadeTime / animeSpeed)
                .setOnComplete(OnCompleteTween).id;
        }

        public override void CommandForward(bool screenUpdate)
        {
            // Skipping removes the same layers the fade would, without fading and without raising
            // the completion event.
            if (layerCode == 0)
            {
                LayerManager.Remove(LayerItem.CHARACTER);
            }
            else
            {
                LayerManager.Remove(layerId);
            }
        }

        public override bool CommandCancel(bool force = false)
        {
            if (tweenId != 0)
            {
                LeanTween.cancel(tweenId);
                tweenId = 0;
            }

            // OnCompleteTween runs even after a cancel, so the layers are removed and completion
            // is reported when the fade is cut short; false is always returned.
            this.OnCompleteTween();
            return false;
        }

        public override string[] CreateRewindCommand()
        {
            if (layerCode == 0)
            {
                Dictionary<float, LayerInfo> characterLayers = LayerManager.Fetch(LayerItem.CHARACTER);
                foreach (KeyValuePair<float, LayerInfo> kv in characterLayers)
                {
                    // A character layer's data is the tab-joined parameter line that showed it, so
                    // pushing it replays that show on rewind; layers without data cannot be
                    // restored and are only logged.
                    if (kv.Value.data != string.Empty)
                    {
                        context.history.Push(context.currentLine, kv.Value.data.Split('\t'));
                    }
                    else
                    {
                        Debug.unityLogger.LogError("CharacterHide.CreateRewindCommand",
                            string.Format("character layer dont have data. layer={0}", kv.Key));
                    }
                }
            }
            else
            {
                string data = LayerManager.GetData(layerId);
                context.history.Push(context.currentLine, data.Split('\t'));
            }

            return new string[] { };
        }

        private void OnCompleteTween()
        {
            if (layerCode == 0)
            {
                LayerManager.Remove(LayerItem.CHARACTER);
            }
            else
            {
                LayerManager.Remove(layerId);
            }

            InvokeCompleteEvent();
        }

        private void UpdateValue(float value, float raito)
        {
            for (int i = 0; i < images.Length; i++)
            {
                Utility.SetImageAlpha(images, value);
            }
        }
    }
}
