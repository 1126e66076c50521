// Stand-in for the Live2D Cubism SDK (Live2D.Cubism.Framework.MouthMovement), written for this project: the members the game calls.
// No model is animated: the controller holds the opening it is given, the audio input holds its source and settings.
using UnityEngine;

namespace Live2D.Cubism.Framework.MouthMovement
{
    public class CubismMouthController : MonoBehaviour
    {
        public float MouthOpening { get; set; }
    }

    public class CubismAudioMouthInput : MonoBehaviour
    {
        public AudioSource AudioInput { get; set; }
        public float Gain { get; set; } = 1f;
        public float Smoothing { get; set; }
    }
}
