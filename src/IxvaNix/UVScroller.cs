/*
 * Scrolls the renderer's main texture offset at a constant rate driven by unscaled time, wrapping
 * the offset each frame.
 */
using UnityEngine;

namespace IxvaNix{
	[RequireComponent(typeof(Renderer))]
	public class UVScroller : MonoBehaviour {

		public Renderer r;
		public Vector2 moveSpeed;
		// Use this for initialization
		void Start () {
			r = GetComponent<Renderer>();
		}
		
		// Update is called once per frame
		void Update () {
			// Repeat keeps the offset in [0,1), for example t=3 at speed 0.5 gives 1.5, which
			// wraps to 0.5.
			var offsetX = Mathf.Repeat(Time.unscaledTime * moveSpeed.x, 1);
			var offsetY = Mathf.Repeat(Time.unscaledTime * moveSpeed.y, 1);
			var offset = new Vector2 (offsetX, offsetY);
			// Accessing material gives this renderer its own material instance.
			r.material.SetTextureOffset("_MainTex", offset);
		}
	}
}
