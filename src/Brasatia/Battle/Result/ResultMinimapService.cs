/*
 * Moves minimap holders onto a result-screen object. The constructor collects the RectTransform of
 * each given Transform. SetRouteMinimap puts every holder under the given parent, with both
 * anchors at the parent's center and local position (39, 36, 0).
 */
using System.Collections.Generic;
using UnityEngine;

namespace Brasatia.Battle.Result
{
    /// <summary>
    ///     リザルト画面からミニマップを操作する
    /// </summary>
    public class ResultMinimapService
    {
        private List<RectTransform> holders;

        public ResultMinimapService(params Transform[] holders)
        {
            this.holders = new List<RectTransform>();
            foreach (var holder in holders)
            {
                this.holders.Add(holder.GetComponent<RectTransform>());
            }
        }

        public void SetRouteMinimap(RectTransform parentObject)
        {
            var length = holders.Count;
            for (int i = 0; i < length; i++)
            {
                holders[i].SetParent(parentObject);
                holders[i].anchorMin = holders[i].anchorMax = Vector2.one / 2;
                holders[i].localPosition = new Vector3(39, 36, 0);
            }
        }
    }
}
