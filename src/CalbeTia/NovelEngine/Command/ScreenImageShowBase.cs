/*
 * Provides the shared fade-in for a screen image layer. Subclasses supply the layer id, item type
 * and how the layer is loaded; the base loads it, records its parameters as layer data and tweens
 * its alpha. When overlap is allowed, an image already on the layer is moved one id lower during
 * the fade and removed when the fade ends.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine.Command
{
    public abstract class ScreenImageShowBase : AbstractCommand
    {
        protected GameObject oldLayer;

        protected GameObject layer;

        protected float layerId;

        protected float fadeTime;

        /// <summary>
        /// fromAlpha is the starting alpha passed to LoadLayer and toAlpha is the tween target;
        /// Initialize sets them to 0 and 1.
        /// </summary>
        protected float fromAlpha;

        protected float toAlpha;

        protected abstract float GetLayerId();

        protected abstract LayerItem GetLayerItem();

        protected abstract GameObject LoadLayer(float alpha);

        /// <summary>
        /// When a subclass returns false, no existing image is moved aside before loading.
        /// </summary>
        protected virtual bool IsOverlap()
        {
            return true;
        }

        protected override void Initialize()
        {
            this.oldLayer = null;
            this.layer = null;
            this.layerId = 0f;
            this.fadeTime = 0f;
            this.fromAlpha = 0f;
            this.toAlpha = 1f;
        }

        public override void CommandExecute()
        {
            if (IsOverlap() && LayerManager.Contains(this.layerId))
            {
                // With layerId 501, for example, the old image moves to 500 and is held in
                // oldLayer until the fade ends.
                this.oldLayer = LayerManager.Move(this.layerId, this.layerId - 1f);
            }
            this.layer = LoadLayer(this.fromAlpha);
            // The tab-joined parameters are stored on the layer so that hide and show commands can
            // rebuild this command when rewinding.
            LayerManager.SetData(this.layerId, string.Join("\t", this.parameters));
            LayerManager.UpdateSort();
            this.autoCompleteEvent = false;
            this.tweenId = LeanTween.alpha(this.layer.GetComponent<RectTransform>(), this.toAlpha, this.fadeTime).setOnComplete(new Action(this.OnCompleteTween)).id;
        }

        public override void CommandForward(bool screenUpdate)
        {
            // Skipping loads the layer straight at full alpha when the screen is redrawn; the
            // layer data is recorded either way.
            if (screenUpdate)
            {
                this.LoadLayer(1f);
                LayerManager.UpdateSort();
            }
            LayerManager.Get<Image>(GetLayerItem(), this.layerId);
            LayerManager.SetData(this.layerId, string.Join("\t", this.parameters));
        }

        public override bool CommandCancel(bool force = false)
        {
            return true;
        }

        private void OnCompleteTween()
        {
            // After the crossfade, the moved-aside layer is removed. If its stored data carried
            // the same second parameter and a command name containing the literal checked here,
            // the new layer is loaded again at toAlpha, and its data and sort order are set again.
            if (this.oldLayer != null)
            {
                string[] data = LayerManager.GetData(this.layerId - 1f).Split(new char[]
                {
                    '\t'
                });
                LayerManager.Remove(this.layerId - 1f);
                if (data.Length >= 2 && data[1] == this.parameters[1] && data[0].Contains("背景表示"))
                {
                    this.layer = this.LoadLayer(this.toAlpha);
                    LayerManager.SetData(this.layerId, string.Join("\t", this.parameters));
                    LayerManager.UpdateSort();
                }
            }
            this.InvokeCompleteEvent();
        }
    }
}
