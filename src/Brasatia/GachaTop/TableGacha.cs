/*
 * Provides a serializable table that maps each gacha ButtonType to its Button, together with the
 * key and value entry class that the table is built from.
 */
using System;
using CalbeTia;
using Brasatia.Common;
using Brasatia.GachaTop;
using UnityEngine;
using UnityEngine.UI;

// 管理Table
namespace Brasatia.GachaTop
{
    [Serializable]
    public class GachaBtnTable : Serialize.TableBase<ButtonType, Button, GachaBtnPair>
    {

    }
    [Serializable]
    public class GachaBtnPair : Serialize.KeyAndValue<ButtonType, Button>
    {
        public GachaBtnPair(ButtonType key, Button value) : base(key, value)
        {
        }
    }
}
