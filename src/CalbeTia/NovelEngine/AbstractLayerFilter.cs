/*
 * Base for filters that map a condition object to a float layer index.
 */
namespace CalbeTia.NovelEngine
{
  public abstract class AbstractLayerFilter
  {
    public abstract float Filter( object condition );
  }
}
