/*
 * Shows one title image with optional new and set markers. SetTitleInfo takes the id and both
 * flags together, so each call overwrites all three.
 */
using CalbeTia.Manager;
using CalbeTia.Object;
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Profile
{
    public class TitleIcon : MonoBehaviour
    {
        /// <summary>
        /// 称号画像
        /// </summary>
        public TitleImage image;
        /// <summary>
        /// 新規シンボル
        /// </summary>
        public GameObject attentionSymbol;
        /// <summary>
        /// セット中シンボル
        /// </summary>
        public GameObject setSymbol;

        /// <summary>
        /// 称号情報設定
        /// </summary>
        public void SetTitleInfo(int id, bool isAttention, bool isSet)
        {
            // Load runs right after titleID is assigned, the same order TitleElement and the
            // mission popup use.
            image.titleID = id;
            image.Load();
            attentionSymbol.SetActive(isAttention);
            setSymbol.SetActive(isSet);
        }
    }
}
