/*
 * Serializable lookup tables keyed by GachaCategory. They link each category to a Transform and to
 * a PageButtonGroup through the TableBase and KeyAndValue types.
 */
using Serialize;
using System;
using UnityEngine;

namespace Brasatia.GachaTop
{
    /// <summary>
    /// The pair type is passed as the third type argument, so each entry is stored as a GachaPair.
    /// </summary>
    [Serializable]
    public class GachaTable : TableBase<GachaCategory, Transform, GachaPair>
    {

    }

    [Serializable]
    public class GachaPair : KeyAndValue<GachaCategory, Transform>
    {
        public GachaPair(GachaCategory key, Transform value) : base(key, value)
        {

        }
    }

    /// <summary>
    /// Uses the same pattern with page button groups, one per category.
    /// </summary>
    [Serializable]
    public class ContentsPageTable : TableBase<GachaCategory, PageButtonGroup, ContentsPagePair>
    {
        
    }

    [Serializable]
    public class ContentsPagePair : KeyAndValue<GachaCategory, PageButtonGroup>
    {
        public ContentsPagePair(GachaCategory key, PageButtonGroup value) : base(key, value)
        {

        }
    }
}
