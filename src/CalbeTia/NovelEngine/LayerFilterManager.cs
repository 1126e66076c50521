/*
 * Singleton that holds one pluggable layer filter and routes GetActiveLayerID calls to it.
 */
using CalbeTia.Object;

namespace CalbeTia.NovelEngine
{
  public class LayerFilterManager : SingletonObject<LayerFilterManager>
  {
    private AbstractLayerFilter _child;

    public AbstractLayerFilter child
    {
      get
      {
        return _child;
      }
      set
      {
        _child = value;
      }
    }

    public static float GetActiveLayerID( object condition )
    {
      // child must be assigned beforehand. The condition is passed through unchanged.
      AbstractLayerFilter filterInstance = Instance.child;
      return filterInstance.Filter( condition );
    }
  }
}
