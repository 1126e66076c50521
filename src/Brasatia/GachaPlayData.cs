/*
 * Holds the parameters of a gacha pull in one singleton: its id, category, payment item id and
 * number of draws. The properties are plain get/set with no checks, so any caller can overwrite
 * them.
 */
namespace Brasatia
{
    using CalbeTia;
    using CalbeTia.MVC;
    using CalbeTia.Object;
    using CalbeTia.Sound;
    using CodeStage.AntiCheat.ObscuredTypes;
    using Brasatia.Common;
    using Brasatia.GachaEffect;
    using Brasatia.GachaTop;
    using UnityEngine;
    using UnityEngine.Playables;
    using UnityEngine.UI;
    using UnityEngine.Video;


	public class GachaPlayData : SingletonObject<GachaPlayData>
	{
        public int gachaId { get; set; }    // ガチャID
        public GachaCategory category { get; set; } // ガチャカテゴリ
        public int paymentId { get; set; }          // 消費アイテムID
        public int playNum { get; set; }            // 引き回数
    }
}
