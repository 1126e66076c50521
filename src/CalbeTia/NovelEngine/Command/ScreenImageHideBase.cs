/*
 * Provides the shared fade-out for a screen image layer. Subclasses give the layer id and item
 * type; the base fades the layer's alpha to 0 and removes the layer when the fade ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command
{
    public abstract class ScreenImageHideBase : AbstractCommand
    {
        protected GameObject layer;

        protected float layerId;

        protected float fadeTime;

        protected abstract float GetLayerId();

        protected abstract LayerItem GetLayerItem();

        /// <summary>
        /// The default form is the command name followed by a fade time.
        /// </summary>
        public override void Validate()
        {
            if (this.parameters.Length != 2)
            {
                throw new UnityException("invalid parameters : " + string.Join("\t", this.parameters));
            }
            this.layerId = this.GetLayerId();
            this.fadeTime = float.Parse(this.parameters[1]);
        }

        public override void CommandExecute()
        {
            // A missing layer makes the command do nothing and leaves autoCompleteEvent unchanged.
            if (!LayerManager.Contains(this.layerId))
            {
                return;
            }
            this.layer = LayerManager.Get<Image>(GetLayerItem(), this.layerId);
            this.autoCompleteEvent = false;
            this.tweenId = LeanTween.alpha(this.layer.GetComponent<RectTransform>(), 0f, this.fadeTime).setOnComplete(new Action(this.OnCompleteTween)).id;
        }

        /// <summary>
        /// Skipping removes the layer at once, with or without a redraw.
        /// </summary>
        public override void CommandForward(bool screenUpdate)
        {
            LayerManager.Remove(this.layerId);
        }

        public override bool CommandCancel(bool force = false)
        {
            return true;
        }

        /// <summary>
        /// The layer is removed before the complete event is raised.
        /// </summary>
        private void OnCompleteTween()
        {
            LayerManager.Remove(this.layerId);
            this.InvokeCompleteEvent();
        }
    }
}
