/*
 * Applies timed effects to a shown character layer at 300 + code. Each parameter from [2] is
 * "type/values": type 1 tweens the alpha of all images in the layer, and the other types move the
 * layer to a target from Character.GetUpdateToPos. Every tween decrements a shared counter, and
 * completion fires when it reaches zero. The parameters are recorded as the layer's effect, and
 * CreateRewindCommand builds a reverse update from the current position and, for type 3, rewrites
 * the parts field of the layer's stored show data.
 */
using System.Collections.Generic;

namespace CalbeTia.NovelEngine.Command
{
    using UnityEngine;
    using UnityEngine.UI;

    public class CharacterUpdate : AbstractCommand
    {
        private float layerId;
        private List<int> tweenIds;
        private int pendingTweens;
        private Dictionary<int, string[]> effects;
        private Image[] layerImages;
        private GameObject layer;
        private Transform layerTransform;

        public CharacterUpdate() : base()
        {
        }

        /// <summary>
        /// Validate throws on a repeated effect type, on types 2 and 3 together, and on a layer
        /// that is missing or not a character layer, so CommandExecute can rely on the layer
        /// existing.
        /// </summary>
        public override void Validate()
        {
            //cmd.params[1] : レイヤーID
            layerId = 300f + int.Parse(parameters[1]);

            //cmd.params[2] ~ : 各エフェクト
            tweenIds = new List<int>(System.Enum.GetNames(typeof(CharacterUpdateType)).Length);
            // Both collections are sized to the number of CharacterUpdateType names, one slot per
            // possible effect type.
            effects = new Dictionary<int, string[]>(System.Enum.GetNames(typeof(CharacterUpdateType)).Length);
            for (int i = 2; i < parameters.Length; i++)
            {
                string[] effectValue = parameters[i].Split('/');
                // The key is the integer before the first '/'; the whole split array, key
                // included, is stored, so values[1] is the first real argument.
                if (effects.ContainsKey(int.Parse(effectValue[0])))
                {
                    throw new UnityException("already effect values. " + parameters[i]);
                }
                else
                {
                    effects.Add(int.Parse(effectValue[0]), effectValue);
                }
            }

            // 現時点でMOVEとMOVE2は同時に指定できない
            if (effects.ContainsKey(2) && effects.ContainsKey(3))
            {
                throw new UnityException("don't use MOVE with MOVE2");
            }

            // Throws when the layer is missing or is not a character item.
            if (!LayerManager.Contains(layerId) || LayerManager.GetItem(layerId) != LayerItem.CHARACTER)
            {
                throw new UnityException("not found sheet. ");
            }
        }

        private void Move(GameObject obj, Transform transform, int type, string[] values)
        {
            // Type 2 keeps its time at values[3], after x and y; other move types read it from
            // values[2]. E.g. "2/100/50/0.5" at playSpeed 2 moves for 0.25 seconds.
            float time = type == 2 ? float.Parse(values[3]) : float.Parse(values[2]);
            time = time / playSpeed;
            Vector3 moveValue = Character.GetUpdateToPos(transform.localPosition, type, values);
            int id = LeanTween.moveLocal(obj, moveValue, time)
                .setOnComplete(OnCompleteTween)
                .id;
            tweenIds.Add(id);
        }

        public override void CommandExecute()
        {
            layer = LayerManager.Get<Image>(LayerItem.CHARACTER, layerId);
            layerImages = layer.GetComponentsInChildren<Image>();
            layerTransform = layer.transform;
            autoCompleteEvent = false;
            // The counter is set to the number of effects before any tween starts; each effect
            // starts one tween, so it matches the callbacks to come.
            pendingTweens = effects.Count;

            LayerManager.SetEffect(layerId, string.Join("\t", parameters));
            foreach (KeyValuePair<int, string[]> effect in effects)
            {
                if (effect.Key == 1)
                {
                    // The filter tweens alpha from 1 to values[1] over values[2] / playSpeed;
                    // "1/0.5/2" at playSpeed 1 dims the images to 0.5 over 2 seconds.
                    float endValue = float.Parse(effect.Value[1]);
                    float time = float.Parse(effect.Value[2]) / playSpeed;

                    int id = LeanTween.value(1.0f, endValue, time)
                        .setOnComplete(OnCompleteTween)
                        .setOnUpdateRatio((value, ratio) =>
                        {
                            this.UpdateValue(value, ratio);
                        }).id;


                    tweenIds.Add(id);
                }
                else
                {
                    Move(layer, layerTransform, effect.Key, effect.Value);
                }
            }
        }

        public override void CommandForward(bool screenUpdate)
        {
            // With screenUpdate the effects are replayed in full; otherwise only the effect record
            // is updated and the layer is not moved.
            if (screenUpdate)
            {
                CommandExecute();
            }
            else
            {
                LayerManager.SetEffect(layerId, string.Join("\t", parameters));
            }
        }

        public override bool CommandCancel(bool force = false)
        {
            // Returns false and leaves running tweens alone, so completion still comes from the
            // counter.
            return false;
        }

        public override string[] CreateRewindCommand()
        {
            // A missing layer yields an empty rewind.
            if (!LayerManager.Contains(layerId))
            {
                return new string[] { };
            }

            layer = LayerManager.Get<Image>(LayerItem.CHARACTER, layerId);
            layerTransform = layer.transform;
            int type = 0;
            string prevPartsId = string.Empty;
            List<string> revParameter = new List<string>();
            revParameter.Add("キャラクター更新");

            revParameter.Add(parameters[1]);
            foreach (KeyValuePair<int, string[]> effect in effects)
            {
                // The filter rewind tweens alpha back to 1 over the original duration.
                if (effect.Key == 1)
                {
                    // フィルターの場合
                    revParameter.Add(string.Format("{0}/{1}/{2}",
                        (int)CharacterUpdateType.FILTER,
                        1,
                        effect.Value[2]));
                }
                else if (effect.Key == 2)
                {
                    // 移動
                    revParameter.Add(string.Format("{0}/{1}/{2}/{3}",
                        (int)CharacterUpdateType.MOVE,
                        layerTransform.localPosition.x,
                        layerTransform.localPosition.y,
                        effect.Value[3]));
                }
                else if (effect.Key == 3)
                {
                    // 移動2
                    type = effect.Key;
                    // For type 3 the first value is kept as the parts id to write into the layer's
                    // show data below; the rewind itself is a plain move back to the current
                    // position, timed by values[2].
                    prevPartsId = effect.Value[1];
                    revParameter.Add(string.Format("{0}/{1}/{2}/{3}",
                        (int)CharacterUpdateType.MOVE,
                        layerTransform.localPosition.x,
                        layerTransform.localPosition.y,
                        effect.Value[2]));
                }
            }

            // 時限的にCHARACTERレイヤーのレイヤーを直接いじる
            Dictionary<float, LayerInfo> characterLayers = LayerManager.Fetch(LayerItem.CHARACTER);
            foreach (KeyValuePair<float, LayerInfo> kv in characterLayers)
            {
                // A layer matches when field [1] of its stored show data, the show command's layer
                // code, equals this command's layer code.
                if (kv.Value.data != string.Empty && this.parameters[1] == kv.Value.data.Split('\t')[1])
                {
                    if (type == 3)
                    {
                        List<string> newData = new List<string>();
                        // Fields 0 to 3 are kept, field 4 becomes the kept parts id, and fields 5
                        // and 6 are copied only when present, so a replayed show uses that parts
                        // id.
                        newData.Add(kv.Value.data.Split('\t')[0]);
                        newData.Add(kv.Value.data.Split('\t')[1]);
                        newData.Add(kv.Value.data.Split('\t')[2]);
                        newData.Add(kv.Value.data.Split('\t')[3]);
                        newData.Add(prevPartsId);
                        if (kv.Value.data.Split('\t').Length > 5)
                        {
                            newData.Add(kv.Value.data.Split('\t')[5]);
                        }

                        if (kv.Value.data.Split('\t').Length > 6)
                        {
                            newData.Add(kv.Value.data.Split('\t')[6]);
                        }

                        // The layer data is changed here, while the rewind is built, not when the
                        // rewind runs.
                        kv.Value.data = string.Join("\t", newData.ToArray());
                    }
                }
            }

            return revParameter.ToArray();
        }

        private void OnCompleteTween()
        {
            // Each tween calls this when it ends, but completion is reported only once all
            // tweens started by this command have ended.
            pendingTweens--;
            // A filter plus a move sets the counter to 2: the first finished tween leaves 1, and
            // the second reaches 0 and reports completion.
            if (pendingTweens == 0)
            {
                InvokeCompleteEvent();
            }
        }

        private void UpdateValue(float value, float raito)
        {
            // Alpha goes to every Image collected from the layer in CommandExecute.
            Utility.SetImageAlpha(layerImages, value);
        }
    }
}
