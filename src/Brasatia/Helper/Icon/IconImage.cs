/*
 * Dispatches icon requests by game entity type to the matching helper's sprite getter. Characters
 * go through Hotoke.GetIcon at size S, the other listed types through a lookup table, and any
 * unlisted type yields null.
 */
using System;
using System.Collections.Generic;
using CalbeTia;
using UnityEngine;
using UnityEngine.U2D;

namespace Brasatia.Helper.Icon
{
    public enum IconSize
    {
        S,
        M,
        L,
    }

    public class IconImage
    {
        const string COMMON_ATLAS_NAME = "Common";

        /// <summary>
        /// アイコン画像取得
        /// </summary>
        /// <param name="type">アイコン種別</param>
        /// <param name="id">アイテムID</param>
        /// <param name="size">画像サイズ</param>
        /// <returns>アイコン画像</returns>
        public static Sprite GetSprite(int type, int id, IconSize size = IconSize.M)
        {
            // The int is cast straight to GameEntityID, so an undefined value misses every branch
            // and returns null.
            return GetSprite((GameEntityID)type, id, size);
        }

        /// <summary>
        /// アイコン画像取得
        /// </summary>
        /// <param name="type">アイコン種別</param>
        /// <param name="id">アイテムID</param>
        /// <param name="size">画像サイズ</param>
        /// <returns>アイコン画像</returns>
        public static Sprite GetSprite(GameEntityID type, int id, IconSize size = IconSize.M)
        {
            Sprite icon = null;
            if(type == GameEntityID.CHARACTER)
            {
                // Hotoke uses its own IconSize enum, and the requested size is not passed on here.
                icon = Hotoke.GetIcon(id, Hotoke.IconSize.S);
            }
            else if (_actionTable.ContainsKey(type))
            {
                icon = _actionTable[type].Invoke(id, size);
            }
			return icon;
        }

        /// <summary>
        /// 入手経路種類 : アイコンを定義するコマンドテーブル
        /// </summary>
        private static readonly Dictionary<GameEntityID, Func<int, IconSize, Sprite>> _actionTable = new Dictionary<GameEntityID, Func<int, IconSize, Sprite>>()
        {
            { GameEntityID.JINTSU , Jintsu.GetIconSprite }, //　神通
            { GameEntityID.JINZA  , Jinza.GetSprite }, // 神通力の座
            { GameEntityID.ITEM   , Item.GetSprite }, // アイテム
            { GameEntityID.TITLE  , Title.GetSprite }, // 称号
            { GameEntityID.CURRENCY  , Bill.GetSprite }, // 通貨
        };
    }
}
