/*
 * Two helpers for event-only effects: one instantiates the shared effect icon prefab in a paused,
 * inactive state, and the other checks master data for whether an id gets that effect in a given
 * event.
 */
using System.Linq;
using Brasatia.Common.Master;
using CalbeTia;
using UnityEngine;

namespace Brasatia
{
    /// <summary>
    /// イベント限定演出ヘルパー
    /// </summary>
    public static class EventLimitedEffect
    {
        /// <summary>
        /// 演出オブジェクト取得
        /// </summary>
        /// <returns>特殊演出アイコンオブジェクト</returns>
        public static GameObject GetSpecialEffect(Transform parent)
        {
            var effectPrefab = AssetBundleManager.LoadAsset<GameObject>(AssetbundleID.COMMON_PREFAB, "EffectIcon");
            var effectObject = Object.Instantiate(effectPrefab, parent);
            var animator = effectObject.GetComponent<Animator>();
            // Speed 0 freezes the animation and the object starts inactive, so the caller decides
            // when to show and play it.
            animator.speed = 0f;
            effectObject.SetActive(false);
            return effectObject;
        }

        /// <summary>
        /// 演出が特殊になるIDかを取得
        /// </summary>
        /// <returns>演出が特殊になるかどうか</returns>
        public static bool GetSpecialEffectTarget(int event_id, int target_id, EventLimitedEffectMaster.SourceType sourceType)
        {
            // Event id 0 returns false without reading master data.
            if (event_id == 0)
            {
                return false;
            }

            var effects = MasterDataManager.Data.EventLimitedEffect.Where(
                                a => a.event_id == event_id && a.source_type == (int)sourceType);
            if (effects == null)
            {
                return false;
            }

            // True when any master row with the same event id and source type lists target_id as
            // its object_id; duplicate rows change nothing.
            return effects.Select(a => a.object_id).Contains(target_id);
        }
    }
}
