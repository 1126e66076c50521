/*
 * Draws one furniture piece. SetSprite puts the same sprite on the main renderer, the highlight
 * and every outline, and SetHighlightMode shows or hides the highlight and outlines together.
 * SetOutlineColor tints the outline cyan when valid and magenta otherwise. SetView sets the
 * sprite, adds a box collider and forwards each pointer press on the object through OnHold.
 */
using System;
using System.Collections.Generic;
using CalbeTia.MVC;
using Brasatia.Common.Master;
using UniRx;
using UniRx.Triggers;
using UnityEngine;

namespace Brasatia.Garden
{
    public class FurnitureView : ViewBase
    {
        public SpriteRenderer furnitureSprite;

        public SpriteRenderer highlightSprite;

        public List<SpriteRenderer> outlineSprites;

        public GameObject grids;

        public GameObject outlines;

        public Renderer outlineRenderer;
        
        [NonSerialized]
        public Collider furnitureCollider;

        public IObservable<Unit> OnHold => onHoldSubject;
        
        private Subject<Unit> onHoldSubject = new Subject<Unit>();

        public void SetView(int furnitureId, bool isReversed = false)
        {
            SetSprite(furnitureId, isReversed);
            // Each call adds another BoxCollider and furnitureCollider keeps only the newest one;
            // a collider is what lets pointer events reach this object.
            furnitureCollider = gameObject.AddComponent<BoxCollider>();
            FurnitureMaster furnitureMaster = Brasatia.Furniture.GetMaster(furnitureId);
            Vector2Int size = new Vector2Int(furnitureMaster.width - 1, furnitureMaster.height - 1);
            // Each call also adds a new pointer-down subscription, so calling SetView twice makes
            // one press emit twice.
            this.OnPointerDownAsObservable().Subscribe(_ =>
            {
                onHoldSubject.OnNext(Unit.Default);
            });
            OnHold.Subscribe(_ =>
            {
                Debug.Log("hogehoge");
            });
        }

        public void SetSprite(int furnitureId, bool isReversed = false)
        {
            Sprite sprite = Brasatia.Furniture.GetSprite(furnitureId, isReversed);
            furnitureSprite.sprite = sprite;
            highlightSprite.sprite = sprite;
            outlineSprites.ForEach(a => a.sprite = sprite);
        }

        public void SetOutlineColor(bool isValid)
        {
            // sharedMaterial is the material asset itself, so the colour changes for every
            // renderer that shares it, not just this piece.
            outlineRenderer.sharedMaterial.SetColor("_MaskColor", isValid ? Color.cyan : Color.magenta);
        }

        public void SetHighlightMode(bool isOn)
        {
            highlightSprite.gameObject.SetActive(isOn);
            outlines.gameObject.SetActive(isOn);
        }

        protected override System.Collections.IEnumerator Initialize()
        {
            yield return null;
        }

        protected override System.Collections.IEnumerator InitializeLocalizingUI()
        {
            yield return null;
        }

        protected override void Release()
        {
        }
    }
}
