/*
 * Wobbles the object's local x and y around the position captured at Start along sine waves driven
 * by unscaled time, so it keeps moving when the time scale is zero.
 */
using UnityEngine;

namespace IxvaNix
{
	public class UIWriggler : MonoBehaviour {

		public Vector2 moveAmount;
		public Vector2 moveSpeed;

		private Vector3 srcPosition;
		private Transform rectTransform;
		/// <summary>
		/// Phase offset, which stays 0 unless randomSeed is set, so that several wrigglers can move
		/// out of step.
		/// </summary>
		private float seed;
		public bool randomSeed;

		// Use this for initialization
		void Start () {
			rectTransform = GetComponent<Transform>();
			srcPosition = rectTransform.localPosition;
			if (randomSeed){
				seed = Random.Range(0.0f,1.0f);
			}
		}
		
		// Update is called once per frame
		void Update () {
			// Each axis stays within ±moveAmount, for example amount 5, speed 2, seed 0 at t=π/4
			// gives sin(π/2)=1 and x = source + 5.
			rectTransform.localPosition = new Vector3(
				srcPosition.x + (Mathf.Sin(seed + Time.unscaledTime * moveSpeed.x) * moveAmount.x), 
				srcPosition.y + (Mathf.Sin(seed + Time.unscaledTime * moveSpeed.y) * moveAmount.y), 
				srcPosition.z
				);
		}
	}
}
