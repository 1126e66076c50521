// Stand-in for the Live2D Cubism SDK (Live2D.Cubism.Rendering), written for this project: the members the game calls.
// Models are not drawn; the components only hold what the game sets on them.
using UnityEngine;

namespace Live2D.Cubism.Rendering
{
    public enum CubismSortingMode
    {
        BackToFrontZ,      // first value, so an unset field is not mistaken for the one the game picks
        BackToFrontOrder,
    }

    public class CubismRenderController : MonoBehaviour
    {
        public int SortingOrder { get; set; }
        public CubismSortingMode SortingMode { get; set; }
    }

    public class CubismRenderer : MonoBehaviour
    {
        public Color Color { get; set; } = Color.white;
        public Material Material { get; set; }
    }
}
