using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.Object;

namespace Brasatia.Adv

{
	/// <summary>
	/// Shows the frame rate on its own canvas, updated every frame.
	/// </summary>
	public class AdvSceneDebugger : MonoBehaviour
	{
		public Text fpsText;

		// Use this for initialization
		private void Start ()
		{
			GetComponent<Canvas>().enabled = true;
		}
	
		// Update is called once per frame
		private void Update ()
		{
			FPSCounter.CalcFPS ();
			fpsText.text = string.Format ("FPS:{0}", FPSCounter.currentFPS);
		}
	}
}
