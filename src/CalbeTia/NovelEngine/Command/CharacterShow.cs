/*
 * Shows a character image on layer 300 + code, cross-fading when that layer is already shown. An
 * existing layer is first moved half a step down, for example 301 to 300.5, the new one is loaded
 * transparent, and a LeanTween drives the alphas of both image sets. When it ends, OnCompleteTween
 * removes the old layer and reapplies the image or parts to the new one before signalling
 * completion. The parameters are stored as layer data, which the rewind, the hide commands and
 * CharacterUpdate read back.
 */
using System;

namespace CalbeTia.NovelEngine.Command
{
    using UnityEngine;
    using UnityEngine.UI;

    public class CharacterShow : AbstractCommand
    {
        private float layerId;
        private int layerCode;
        private string imgCode;
        private int sizeCode;
        private int positionCode;
        private string partsCode;
        private GameObject oldLayer;
        private Image[] newImages;
        private Image[] oldImages;
        private float animeSpeed;
        private float alpha;
        private float fadeSpeed;

        public CharacterShow() : base()
        {
        }

        public override void Validate()
        {
            // エラーチェック
            if (parameters.Length < 5)
            {
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            // Layout: [1] layer code, [2] image code, [3] size, [4] position, then optional [5]
            // parts code, [6] fade time (default 0.3) and [7] alpha (default -1).
            layerCode = int.Parse(parameters[1]);
            imgCode = parameters[2];
            sizeCode = int.Parse(parameters[3]);
            positionCode = int.Parse(parameters[4]);
            partsCode = parameters.Length >= 6 ? parameters[5] : string.Empty;
            fadeSpeed = parameters.Length >= 7 ? float.Parse(parameters[6]) : 0.3f;
            alpha = parameters.Length >= 8 ? float.Parse(parameters[7]) : -1f;
            layerId = 300f + layerCode;
            oldLayer = null;
            animeSpeed = 1.0f;
        }

        public override void CommandExecute()
        {
            // After the move, the old layer's data is read at layerId - 0.5 by the speed check
            // below and by OnCompleteTween.
            if (LayerManager.Contains(layerId))
            {
                // この時点で古いレイヤーは
                oldLayer = LayerManager.Move(layerId, (float)(layerId - 0.5));
            }

            // The final 0 loads the new layer at zero alpha so the tween decides when it appears;
            // CommandForward passes 1 to show it at once.
            var layer = Character.LoadLayer(layerId, imgCode, sizeCode, positionCode, partsCode, 0);
            // Storing the full parameter line on the layer lets a later rewind, CharacterHide or
            // CharacterUpdate read the image, size and parts back.
            LayerManager.SetData(layerId, string.Join("\t", parameters));

            LayerManager.UpdateSort();
            autoCompleteEvent = false;
            newImages = layer.transform.GetComponentsInChildren<Image>();
            if (oldLayer != null)
            {
                oldImages = oldLayer.transform.GetComponentsInChildren<Image>();
                var oldLayerInfo = LayerManager.GetData((float)(layerId - 0.5));
                string[] oldLayerData = oldLayerInfo.Split('\t');
                // The cross-fade lasts fadeSpeed only when the image or size differs from the old
                // layer's fields [2] and [3]; for the same image and size the speed is 0 and the
                // swap finishes without a visible fade.
                float speed = imgCode != oldLayerData[2] ||
                              sizeCode != int.Parse(oldLayerData[3])
                    ? fadeSpeed
                    : 0f;
                tweenId = LeanTween.value(layer, UpdateValueCross, 0.0f, 1.0f, speed / animeSpeed)
                    .setOnComplete(OnCompleteTween).id;
            }
            else
            {
                tweenId = LeanTween.value(layer, UpdateValueSingle, 0.0f, 1.0f, fadeSpeed / animeSpeed)
                    .setOnComplete(OnCompleteTween).id;
            }
        }

        public override void CommandForward(bool screenUpdate)
        {
            if (screenUpdate)
            {
                Character.LoadLayer(layerId, imgCode, sizeCode, positionCode, partsCode, 1f);
                LayerManager.SetData(layerId, string.Join("\t", parameters));

                LayerManager.UpdateSort();
            }
            else
            {
                LayerManager.Get<Image>(LayerItem.CHARACTER, layerId);
                LayerManager.SetData(layerId, string.Join("\t", parameters));
            }
        }

        /// <summary>
        /// Returns false without stopping the tween, so a running fade still ends through
        /// OnCompleteTween.
        /// </summary>
        public override bool CommandCancel(bool force = false)
        {
            return false;
        }

        public override string[] CreateRewindCommand()
        {
            string data = LayerManager.GetData(layerId);
            // The rewind replays whatever parameters the layer holds when this is called; with
            // none, it hides the layer by code.
            return data == string.Empty
                ? new string[] { "キャラクター非表示", layerCode.ToString() }
                : data.Split('\t');
        }

        private void OnCompleteTween()
        {
            if (oldLayer != null)
            {
                string[] layerdata = LayerManager.GetData((float)(layerId - 0.5)).Split('\t');
                LayerManager.Remove((float)(layerId - 0.5));
                //当初の予定と変わって、表示して重ねて合わせる動きになっているので、
                //一旦フェード用のレイヤーを消してから、アニメ右画像レイヤーに表示しなおす

                //キャラクタの画像を生成
                string[] PartsParam = Character.GetPartsData(imgCode);
                //Live2Dでないキャラ
                var img = Character.LoadImage(imgCode);

                // If the image has parts data, the parts are rebuilt on the new layer with this
                // command's parts code; otherwise the sprite of the layer's Image is replaced with
                // the loaded image.
                if (PartsParam.Length > 0)
                {
                    //待機アニメのレイヤーのデータを継続
                    Character.LoadPartsImage(LayerManager.Get(layerId), img, PartsParam, partsCode);
                }
                else
                {
                    var animeLayer = LayerManager.Get(layerId);
                    var image = animeLayer.GetComponent<Image>();
                    image.sprite = img;
                }
            }

            InvokeCompleteEvent();
        }

        private void UpdateValueCross(float value, float raito)
        {
            // At value 0 the old images are opaque and the new ones at 0.5; at 0.5 they are 0.5
            // and 0.75; at 1 the old are transparent and the new opaque.
            float alpha = 0.5f;
            Utility.SetImageAlpha(oldImages, 1.0f - value);
            Utility.SetImageAlpha(newImages, alpha + (value / 2f));
        }

        private void UpdateValueSingle(float value, float raito)
        {
            float alphaBase = 0.0f;
            float alphaMax = 1.0f;
            // Dividing by an alphaMax of 1 leaves the value unchanged, so alpha follows the tween
            // from 0 to 1.
            Utility.SetImageAlpha(newImages, alphaBase + (value / alphaMax));
        }
    }
}
