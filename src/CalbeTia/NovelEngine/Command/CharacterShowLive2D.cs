/*
 * Shows a Live2D character on layer 400 + code. If the layer already shows the same model, size
 * and position, only the face mode changes and the mouth is reset. Otherwise the existing layer
 * moves to layerId - 0.5, the new model is loaded with a sorting order based on its code, and a
 * LeanTween timer decides when OnCompleteTween removes the old layer and signals completion.
 * Parameters are stored as layer data for the rewind and for comparison with the next show on the
 * same layer.
 */
namespace CalbeTia.NovelEngine.Command
{
    using Live2D.Cubism.Rendering;
    using UnityEngine;
    using UnityEngine.UI;

    public class CharacterShowLive2D : AbstractCommand
    {
        private float layerId;
        private int layerCode;
        private string imgCode;
        private int sizeCode;
        private int positionCode;
        private int faceCode;
        private GameObject oldLayer;
        private float animeSpeed;
        private float fadeSpeed;

        public CharacterShowLive2D() : base()
        {
        }

        public override void Validate()
        {
            // エラーチェック
            if (parameters.Length != 7)
            {
                Debug.Log("count:" + parameters.Length);
                throw new UnityException("invalid parameters : " + string.Join("\t", parameters));
            }

            // Exactly seven fields: [1] layer code, [2] model code, [3] size, [4] position, [5]
            // face, [6] fade time.
            layerCode = int.Parse(parameters[1]);
            layerId = 400f + layerCode;
            imgCode = parameters[2];
            sizeCode = int.Parse(parameters[3]);
            positionCode = int.Parse(parameters[4]);
            faceCode = int.Parse(parameters[5]);
            fadeSpeed = float.Parse(parameters[6]);
            oldLayer = null;
            animeSpeed = 1.0f;
        }

        public override void CommandExecute()
        {
            if (LayerManager.Contains(layerId))
            {
                //色は同じ場合は動きだけ変化させれば充分
                var layerInfo = LayerManager.GetData(layerId);
                string[] layerData = layerInfo.Split('\t');
                // A change of position alone misses this fast path and loads a new layer, but
                // since the speed check below compares only model and size, its timer runs for 0
                // seconds.
                if (layerData[2] == imgCode &&
                    sizeCode == int.Parse(layerData[3]) &&
                    positionCode == int.Parse(layerData[4]))
                {
                    Character.ChangeFaceModeLive2D(layerId, faceCode);
                    //口の動きをリセットしてセリフの上に被るように
                    var layerLive2d = LayerManager.Get(layerId);
                    var mouthController = layerLive2d.transform.GetChild(0).GetComponent<Live2D.Cubism.Framework.MouthMovement.CubismMouthController>();
                    // Sets the mouth opening of the layer's first child model to 1; this
                    // same-model path stores the parameters and returns without starting a tween.
                    mouthController.MouthOpening = 1f;
                    LayerManager.SetData(layerId, string.Join("\t", parameters));
                    return;
                }

                // この時点で古いレイヤーは
                oldLayer = LayerManager.Move(layerId, (float)(layerId - 0.5f));
            }

            var layer = Character.LoadLayerLive2D(layerId, imgCode, sizeCode, positionCode, faceCode, 0);
            //紙芝居の裏表機能用にソートオーダーを整える
            var live2d = layer.GetComponent<CubismRenderController>();
            // Sorting order is 4 plus the layer code: layer 403 gets 7, so higher codes render in
            // front.
            live2d.SortingOrder = 4 + (int)(layerId - 400);


            if (NovelManager.Live2dSortingMode.HasValue)
            {
                layer.GetComponent<CubismRenderController>().SortingMode = NovelManager.Live2dSortingMode.Value;
            }

            LayerManager.SetData(layerId, string.Join("\t", parameters));

            LayerManager.UpdateSort();
            autoCompleteEvent = false;
            // この命令では色は同じ場合は最初から0/1(完了)、違う場合は入力じに遅延実行
            // 紙芝居モード用に早送りでも完了は呼んでおく
            if (oldLayer != null)
            {
                //色が違う場合は古いレイヤーを見て、色が違う場合は遅延実行
                var oldLayerinfo = LayerManager.GetData(layerId - 0.5f);
                string[] oldLayerData = oldLayerinfo.Split('\t');
                float speed = imgCode != oldLayerData[2] ||
                              sizeCode != int.Parse(oldLayerData[3])
                    ? fadeSpeed
                    : 0f;
                // A 1-to-1 tween with no update callback changes nothing, so it only delays
                // OnCompleteTween: fadeSpeed seconds when model or size changed, otherwise 0; the
                // new-layer tween below also has no callback and runs for fadeSpeed.
                tweenId = LeanTween.value(layer, 1.0f, 1.0f, speed / animeSpeed).setOnComplete(OnCompleteTween).id;
            }
            else
            {
                //新規レイヤーの場合にはフェードをかける
                tweenId = LeanTween.value(layer, 0.0f, 1.0f, fadeSpeed / animeSpeed).setOnComplete(OnCompleteTween)
                    .id;
            }
        }

        public override void CommandForward(bool screenUpdate)
        {
            // With screenUpdate the model loads at full alpha and gets the same sorting order as
            // in CommandExecute; without it only a lookup is made and the layer data updated.
            if (screenUpdate)
            {
                GameObject layer =
                    Character.LoadLayerLive2D(layerId, imgCode, sizeCode, positionCode, faceCode, 1f);
                //紙芝居の裏表機能用にソートオーダーを整える
                var live2d = layer.GetComponent<CubismRenderController>();
                live2d.SortingOrder = 4 + (int)(layerId - 400);

                LayerManager.SetData(layerId, string.Join("\t", parameters));
                LayerManager.UpdateSort();
            }
            else
            {
                LayerManager.Get<Image>(LayerItem.CHARACTER, layerId);
                LayerManager.SetData(layerId, string.Join("\t", parameters));
            }
        }

        public override bool CommandCancel(bool force = false)
        {
            if (tweenId != 0)
            {
                LeanTween.cancel(tweenId);
                tweenId = 0;
            }

            // Completing after a cancel still removes any old layer and signals completion; false
            // is always returned.
            this.OnCompleteTween();
            return false;
        }

        public override string[] CreateRewindCommand()
        {
            string data = LayerManager.GetData(layerId);
            // With no stored data the rewind hides this Live2D layer by code; otherwise it replays
            // the parameters the layer held.
            return data == string.Empty ? new string[] { "LIVE2D非表示", layerCode.ToString() } : data.Split('\t');
        }

        private void OnCompleteTween()
        {
            if (oldLayer != null)
            {
                // The old layer at layerId - 0.5 is removed only when the timer ends, so both
                // models exist until then.
                LayerManager.Remove((float)(layerId - 0.5));
            }

            InvokeCompleteEvent();
        }
    }
}
