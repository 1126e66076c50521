/*
 * Fades out and removes Live2D character layers, addressed as 400 + code, or with code 0 every
 * Live2D layer from 400 to 500. Execute gathers each UI Image under those layers and tweens their
 * alpha from 1 to 0; when the tween ends, OnCompleteTween removes the layers and signals
 * completion. Skip removes them at once, cancel stops the tween and completes early, and the
 * rewind pushes each layer's stored show parameters to history.
 */
using System;
using Live2D.Cubism.Rendering;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace CalbeTia.NovelEngine.Command
{
    public class CharacterHideLive2D : AbstractCommand
    {
        //	cmd.params[1]  キャラクタを表示するレイヤーのID
        private float layerId;
        private int layerCode;
        private Image[] images;
        private float fadeTime;
        private float animeSpeed;

        public CharacterHideLive2D() : base()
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

            layerCode = int.Parse(parameters[1]);
            // Code 1 maps to layer 401; the fade defaults to 0.3 when [2] is absent.
            layerId = 400f + layerCode;
            fadeTime = parameters.Length >= 3 ? float.Parse(parameters[2]) : 0.3f;
            animeSpeed = 1.0f;
        }

        public override void CommandExecute()
        {
            // Starting from an empty array means only the layers chosen by this run are faded.
            images = new Image[0];
            //画像を非表示にすることで、動作を遅延させる
            Dictionary<float, LayerInfo> live2dLayers;
            if (layerCode == 0)
            {
              live2dLayers = LayerManager.Fetch(400f, 500f, LayerItem.LIVE2D);
            }
            else
            {
              live2dLayers = LayerManager.Fetch(layerId, layerId, LayerItem.LIVE2D);
            }

            foreach (KeyValuePair<float, LayerInfo> kv in live2dLayers)
            {
                var texts = kv.Value.obj.GetComponentsInChildren<Image>();
                var offset = images.Length;
                Array.Resize(ref images, images.Length + texts.Length);
                // The array grows by each layer's image count and the new images go into the tail,
                // so all chosen layers end up in one array.
                Array.Copy(texts, 0, images, offset, texts.Length);
            }

            LayerManager.UpdateSort();
            // Completion is left to OnCompleteTween instead of being reported right after execute.
            autoCompleteEvent = false;
            // The tween runs for fadeTime / animeSpeed seconds, with animeSpeed fixed at 1 by
            // Validate.
            tweenId = LeanTween
                .value(gameObject, (f, r) => UpdateValue(f, r), 1.0f, 0.0f, fadeTime / animeSpeed)
                .setOnComplete(OnCompleteTween).id;
        }

        public override void CommandForward(bool screenUpdate)
        {
            // Skipping deletes the layers directly, with no fade and no completion event.
            if (layerCode == 0)
            {
                LayerManager.Remove(LayerItem.LIVE2D);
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

            // Completion still runs after a cancel, so the layers are removed either way; false is
            // returned in every case.
            this.OnCompleteTween();
            return false;
        }

        public override string[] CreateRewindCommand()
        {
            if (layerCode == 0)
            {
                Dictionary<float, LayerInfo> live2dLayers = LayerManager.Fetch(LayerItem.LIVE2D);
                foreach (KeyValuePair<float, LayerInfo> kv in live2dLayers)
                {
                    // Stored data is the parameter line that showed the layer; pushing it replays
                    // that show on rewind, while a layer with empty data is logged and skipped.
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
                // With a non-zero code only the data of layer 400 + code is pushed.
                string data = LayerManager.GetData(layerId);
                context.history.Push(context.currentLine, data.Split('\t'));
            }

            return new string[] { };
        }

        private void OnCompleteTween()
        {
            if (layerCode == 0)
            {
                LayerManager.Remove(LayerItem.LIVE2D);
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
