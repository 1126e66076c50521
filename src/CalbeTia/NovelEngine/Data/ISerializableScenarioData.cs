/*
 * Exposes a typed primary key; out T allows covariant assignment to base types.
 */
namespace CalbeTia.NovelEngine.Data
{
    public interface ISerializableScenarioData<out T>
    {
        T GetPrimaryKey();
    }
}
