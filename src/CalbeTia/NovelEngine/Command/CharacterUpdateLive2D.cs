/*
 * Animates a Live2D character layer with several tweens at once, alpha fades and moves, and
 * signals completion only after every tween it started has ended. Validate parses the effect
 * entries into a map keyed by effect type and checks the target layer. CommandExecute starts one
 * tween per entry, and OnCompleteTween counts them down. When the command is skipped without a
 * redraw, only the layer's effect record is updated. CreateRewindCommand builds a command that
 * returns alpha to 1 and the layer to its position at the time of the call, and for MOVE2 it also
 * rewrites stored Live2D layer data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command
{
    public class CharacterUpdateLive2D : AbstractCommand
    {
        /// <summary>
        /// Live2D layers use ids from 400 upward: the second parameter is added to 400, so
        /// parameter 3 gives layer 403.
        /// </summary>
        private float layerId;
        private List<int> tweenIds;
        /// <summary>
        /// Counts the tweens still running; it is set to the number of effects when execution
        /// starts.
        /// </summary>
        private int pendingTweens;
        /// <summary>
        /// Maps an effect type code to its whole slash-split entry, with the code kept at index 0,
        /// so the effect's own values start at index 1.
        /// </summary>
        private Dictionary<int, string[]> effects;
        private Image[] layerImages;
        private GameObject layer;
        private Transform layerTransform;

        public override void Validate()
        {
            layerId = 400 + int.Parse(parameters[1]);
            tweenIds = new List<int>(Enum.GetNames(typeof(CharacterUpdateType)).Length);
            effects = new Dictionary<int, string[]>(Enum.GetNames(typeof(CharacterUpdateType)).Length);

            // Parameters from index 2 on are effect entries, each a slash-separated list that
            // starts with the type code; a second entry with the same code throws.
            for (int i = 2; i < parameters.Length; i++)
            {
                string[] values = parameters[i].Split('/');
                if (effects.ContainsKey(int.Parse(values[0])))
                {
                    throw new UnityException("already effect values. " + parameters[i]);
                }
                effects.Add(int.Parse(values[0]), values);
            }
            // MOVE and MOVE2 both set the position, so only one of them may appear in a command.
            if (effects.ContainsKey((int)CharacterUpdateType.MOVE) && effects.ContainsKey((int)CharacterUpdateType.MOVE2))
            {
                throw new UnityException("don't use MOVE with MOVE2");
            }
            // The layer must already exist and hold a Live2D item, otherwise validation fails.
            if (!LayerManager.Contains(layerId) || LayerManager.GetItem(layerId) != LayerItem.LIVE2D)
            {
                throw new UnityException("not found sheet. ");
            }
        }

        private void Move(GameObject obj,Transform transform, int type, string[] values)
        {
            // MOVE carries x and y before its duration, so its duration sits one index later
            // than MOVE2's.
            float duration = type == (int)CharacterUpdateType.MOVE ? float.Parse(values[3]) : float.Parse(values[2]);
            duration = duration / playSpeed;
            // Character.GetUpdateToPos turns the current local position and the entry's values
            // into the target position.
            Vector3 toPos = Character.GetUpdateToPos(transform.localPosition, type, values);
            int id = LeanTween.moveLocal(obj, toPos, duration).setOnComplete(this.OnCompleteTween).id;
            this.tweenIds.Add(id);
        }

        public override void CommandExecute()
        {
            layer = LayerManager.Get<Image>(LayerItem.LIVE2D, layerId);
            layerTransform = layer.transform;
            layerImages = layer.GetComponentsInChildren<Image>();
            // Completion is signalled by OnCompleteTween, not automatically when this method
            // returns.
            autoCompleteEvent = false;
            pendingTweens = effects.Count;

            // The full parameter list, tab-joined, is recorded as the layer's effect data before
            // any tween starts.
            LayerManager.SetEffect(layerId, string.Join("\t", parameters));

            foreach (var pair in effects)
            {
                // ALPHA tweens a value from 1 to the target over duration divided by playSpeed: an
                // entry of the ALPHA code, 0.5 and 2 at playSpeed 2 fades to 0.5 over 1 second.
                // Every other type code goes to Move.
                if (pair.Key == (int)CharacterUpdateType.ALPHA)
                {
                    float to = float.Parse(pair.Value[1]);
                    float duration = float.Parse(pair.Value[2]) / playSpeed;
                    int id = LeanTween.value(1, to, duration).setOnComplete(this.OnCompleteTween).setOnUpdateRatio(UpdateValue).id;
                    this.tweenIds.Add(id);
                }
                else
                {
                    Move(layer, layerTransform, pair.Key, pair.Value);
                }
            }
        }

        public override void CommandForward(bool screenUpdate)
        {
            // A skip with a redraw runs the animation; without a redraw only the effect record is
            // written, so the layer's stored state stays current.
            if (screenUpdate)
            {
                CommandExecute();
            }
            else
            {
                LayerManager.SetEffect(layerId, string.Join("\t", parameters));
            }
        }

        /// <summary>
        /// Returns false whatever the value of force.
        /// </summary>
        public override bool CommandCancel(bool force = false)
        {
            return false;
        }

        /// <summary>
        /// Builds a rewind command for the same layer number. ALPHA is restored to 1, and MOVE or
        /// MOVE2 become a MOVE back to the layer's local position as read at the time of this call,
        /// each keeping the original entry's duration. Returns an empty array when the layer no
        /// longer exists.
        /// </summary>
        public override string[] CreateRewindCommand()
        {
            if (!LayerManager.Contains(layerId))
            {
                return new string[0];
            }

            layer = LayerManager.Get<Image>(LayerItem.LIVE2D, layerId);
            layerTransform = layer.transform;

            int frontType = 0;
            string frontX = string.Empty;

  
            List<string> output = new List<string>();
            output.Add("LIVE2D更新");
            output.Add(parameters[1]);
            foreach (var pair in effects)
            {
                if (pair.Key == (int)CharacterUpdateType.ALPHA)
                {
                    output.Add(string.Format("{0}/{1}/{2}", (int)CharacterUpdateType.ALPHA, 1, pair.Value[2]));
                }
                else if (pair.Key == (int)CharacterUpdateType.MOVE)
                {
                    output.Add(string.Format("{0}/{1}/{2}/{3}", (int)CharacterUpdateType.MOVE, layerTransform.localPosition.x, layerTransform.localPosition.y, pair.Value[3]));
                } 
                else if (pair.Key == (int)CharacterUpdateType.MOVE2)
                {
                    // MOVE2's first value is kept for rewriting stored layer data below; the
                    // rewind entry is still a MOVE, carrying MOVE2's duration from index 2.
                    frontType = pair.Key;
                    frontX = pair.Value[1];
                    output.Add(string.Format("{0}/{1}/{2}/{3}", (int)CharacterUpdateType.MOVE, layerTransform.localPosition.x, layerTransform.localPosition.y, pair.Value[2]));
                }
            }


            // This runs only when the command used MOVE2. For each Live2D layer whose stored data
            // names the same layer number in its second tab field, the fifth field is replaced
            // with MOVE2's first value; fields 0 to 3, and fields 5 and 6 when present, are kept
            // in order.
            var list = LayerManager.Fetch(LayerItem.LIVE2D);
            foreach (var layer in list)
            {
                if (layer.Value.data != string.Empty 
                    && parameters[1] == layer.Value.data.Split('\t')[1]
                    && frontType == (int)CharacterUpdateType.MOVE2)
                {
                    List<string> work = new List<string>();
                    work.Add(layer.Value.data.Split('\t')[0]);
                    work.Add(layer.Value.data.Split('\t')[1]);
                    work.Add(layer.Value.data.Split('\t')[2]);
                    work.Add(layer.Value.data.Split('\t')[3]);
                    work.Add(frontX);
                    if (layer.Value.data.Split('\t').Length > 5)
                        work.Add(layer.Value.data.Split('\t')[5]);
                    if (layer.Value.data.Split('\t').Length > 6)
                        work.Add(layer.Value.data.Split('\t')[6]);
                    layer.Value.data = string.Join("\t", work.ToArray());
                }
            }
            return output.ToArray();
        }


        private void OnCompleteTween()
        {
            // Completion is reported once, when all tweens started by this command have ended.
            pendingTweens--;
            if (pendingTweens == 0)
            {
                this.InvokeCompleteEvent();
            }
        }

        /// <summary>
        /// value is the tweened alpha and is applied to every Image found under the layer; the
        /// ratio plays no part.
        /// </summary>
        private void UpdateValue(float value, float raito)
        {
            Utility.SetImageAlpha(layerImages, value);
        }
    }
}
