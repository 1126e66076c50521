/*
 * Scenario master loader that uses Base's loading and key behaviour unchanged.
 */
namespace CalbeTia.NovelEngine.MasterEx
{
  public class ScenarioImpl : Base
  {
  }
}
