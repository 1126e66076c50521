/*
 * Values start at 1, so a zero default matches no named state.
 */
namespace CalbeTia.NovelEngine.Data
{
    public enum ScenarioProgress
    {
        CLOSE = 1,
        OPEN,
        COMPLETE,
        UNREAD
    }
}
