/*
 * Tints every Live2D Cubism renderer of a model with one color. GRAY darkens to a quarter of full
 * brightness.
 */
using UnityEngine;
using Live2D.Cubism.Rendering;

namespace CalbeTia.NovelEngine
{
  public class L2DColorHelper
  {
    public static readonly Color WHITE = new Color( 1.0f, 1.0f, 1.0f );
    public static readonly Color GRAY  = new Color( 0.25f, 0.25f, 0.25f );
    public static readonly Color BLACK = new Color( 0.0f, 0.0f, 0.0f );

    public static void Change( CubismRenderer [] renderers, Color color ){
      foreach( CubismRenderer renderer in renderers ){
        // The preset colors are built with alpha 1.
        renderer.Color = color;
      }
    }
  }
}
