/*
 * Handles cut-in images. Cutin exposes static helpers over a CutinImpl asset-loader singleton and
 * places the loaded sprites on CUTIN layers through LayerManager.
 */
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia.NovelEngine
{
  public class CutinImpl : AssetLoader
  {
  }

  public class Cutin : SingletonObject<CutinImpl>
  {
    public static GameObject LoadLayer( float layerCode, string imgCode, Vector3 position, float alpha )
    {
      Sprite image = Instance.Load<Sprite>(imgCode);
      // An existing layer at this index is removed first, so Get creates a fresh Image object
      // instead of returning the old one.
      if( LayerManager.Contains( layerCode ) ){
        LayerManager.Remove( layerCode );
      }
      GameObject gameObject = LayerManager.Get<Image>( LayerItem.CUTIN, layerCode );

      var rectTransform = gameObject.GetComponent<RectTransform>();
      // The layer is sized to the sprite's own pixel rectangle.
      rectTransform.sizeDelta = new Vector2( image.rect.width, image.rect.height );
      gameObject.GetComponent<Image>().sprite = image;
      gameObject.GetComponent<Image>().color = new Color( 1f, 1f, 1f, alpha );
      rectTransform.anchoredPosition = position;
      rectTransform.localScale = new Vector3( 1, 1, 1 );

      return gameObject;
    }

    public static Sprite LoadImage( string id )
    {
      return Instance.Load<Sprite>(id);
    }

    public static void Restore( string [] command )
    {
      // Cut-in layers sit at 300 plus command[1]; for example, "2" gives layer 302. x and y must
      // be integer text.
      float layerCode = 300 + int.Parse( command[1] );
      string imgCode = command[2];
      float x = int.Parse( command[3] );
      float y = int.Parse( command[4] );
      LoadLayer( layerCode, imgCode, new Vector3( x, y, 1 ), 1.0f );
      // The tab-joined command is kept as the layer's data, readable through LayerManager.GetData.
      LayerManager.SetData( layerCode, string.Join("\t", command) );
    }
  }
}
