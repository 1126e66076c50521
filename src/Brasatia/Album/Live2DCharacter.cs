/*
 * Loads and hosts a Live2D character model under this object. CreateCharacter instantiates the
 * model prefab from the character's asset bundle, so that bundle must already be downloaded, and
 * keeps the instance and its Animator. The touch and sorting helpers do nothing until a character
 * exists; touch is handled by a separate button panel cloned under this object.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.Sound;
using Cysharp.Threading.Tasks;
using Live2D.Cubism.Core;
using Live2D.Cubism.Framework;
using Live2D.Cubism.Framework.Exporting;
using Live2D.Cubism.Framework.Json;
using Live2D.Cubism.Framework.MouthMovement;
using Live2D.Cubism.Framework.Pose;
using Live2D.Cubism.Rendering;
using Brasatia.Common.Master;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class Live2DCharacter: MonoBehaviour
    {
        /// キャラタッチ用パネル
        [SerializeField]
        private Button characterTouchPanel;

        public GameObject character;

        public Animator animator;

        public IEnumerator Initialize()
        {
            yield return null;
        }

        public IEnumerator CreateCharacter(int charaId, float size = 1f)
        {
            // The asset name is the id zero-padded to five digits: charaId 7 gives 00007_prefab.
            var id = string.Format("{0:D5}_prefab", charaId);
            var prefab = AssetBundleManager.LoadAsset<GameObject>
                (AssetbundleID.CHARACTER_LIVE2D(charaId), id);
                character = GameObject.Instantiate(prefab, transform);

            animator = character.GetComponent<Animator>();
            // Multiplies rather than sets the scale, so the prefab's own scale is kept: size 0.5
            // halves it.
            character.transform.localScale *= size;
            character.transform.localPosition = Vector3.zero;
            
            yield return null;
        }

        // タッチ時のアクション処理を入れる
        public void SetCharaTouchAction(Action TouchAction)
        {
            if (character != null)
            {
                // Each call adds another touch panel with its own listener.
                var charaTouch = UnityEngine.Object.Instantiate(characterTouchPanel, transform);
                charaTouch.onClick.AddListener(
                    ()=> { TouchAction(); }
                );
            }
        }
        
        public void SetSortingOrder(int sortingOrder)
        {
            if (character != null)
            {
                var renderController = character.GetComponent<CubismRenderController>();
                // Draw order is set on the Cubism render controller of the model root.
                renderController.SortingOrder = sortingOrder;
            }
        }
    }
}
