/*
 * Loads a master text asset through the inherited AssetLoader and parses it into rows with a
 * replaceable parser, Util.ParseTSV by default.
 */
using UnityEngine;
using CalbeTia.Object;

namespace CalbeTia.NovelEngine.MasterEx
{
  public class Base : AssetLoader
  {
    public System.Func<string, System.Collections.Generic.List<string[]>> DataParser = Util.ParseTSV;

    public System.Collections.Generic.List<string[]> Load( string [] p )
    {
      TextAsset asset = Load<TextAsset>(p);
      var data = DataParser(asset.text);

      // A table that parses to no rows throws, naming the asset.
      if( data.Count <= 0 ){
        throw new System.Exception( string.Format( "Master.Base::Load : no data. AssetName={0}", AssetName(p) ) );
      }
      return data;
    }

    public virtual string Key( string[] p )
    {
      // The key is the first parameter, and an empty parameter array throws.
      if( p.Length == 0 ){
        throw new System.Exception("input parameter is length zero.");
      }
      return p[0];
    }
  }
}
