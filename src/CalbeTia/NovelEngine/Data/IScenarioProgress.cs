/*
 * Lets a scenario data object report its own read state as one ScenarioProgress value.
 */
using UnityEngine;

namespace CalbeTia.NovelEngine.Data
{
    public interface IScenarioProgress
    {
        /// <summary>
        /// ユーザーデータの進捗状態を返します
        /// </summary>
        /// <returns><see cref="CalbeTia.NovelEngine.Data.ScenarioProgress"/></returns>
        ScenarioProgress GetProgressStatus();
    }
}
