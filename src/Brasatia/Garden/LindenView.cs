/*
 * A ViewBase that holds sprite, grid, outline and renderer references plus an OnHold stream
 * exposed over a private Subject. Its initialization and release do nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using CalbeTia.MVC;

namespace Brasatia.Garden
{
	public class LindenView : ViewBase
	{
		public SpriteRenderer furnitureSprite;
		public SpriteRenderer highlightSprite;
		public GameObject grids;
		public GameObject outlines;
		public List<SpriteRenderer> outlineSprites;
		/// <summary>
		/// NonSerialized keeps this field out of Unity serialization, so it is never set from the
		/// inspector and must be assigned in code.
		/// </summary>
		[NonSerialized]public Collider furnitureCollider;
		public Renderer outlineRenderer;
		Subject<Unit> onHoldSubject = new Subject<Unit>();
		public IObservable<Unit> OnHold { get { return onHoldSubject; } }

		protected override IEnumerator Initialize()
		{
			yield return null;
		}

		protected override IEnumerator InitializeLocalizingUI()
		{
			yield return null;
		}

		protected override void Release()
		{
		}
	}
}
