/*
 * Resolves a character name inside a string condition to the key of the LIVE2D layer that holds
 * that character's model. The name is looked up first among heroes and then in the enemy album,
 * and the ID found is matched against child object names in each LIVE2D layer.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Live2D.Cubism.Rendering;
using CalbeTia.NovelEngine;
using Brasatia.Common.Master;

namespace Brasatia.Adv
{
    public class AdvLayerFilter : AbstractLayerFilter
    {
        /// <summary>
        /// The name ends at the first space, full-width space, 'の' or '・'.
        /// </summary>
        private readonly char[] separator = new char[] { ' ', '\u3000', 'の', '・' };

        public AdvLayerFilter () : base()
        {
        }

        /// <summary>
        /// Returns 0f when the name matches no hero or enemy, or when no layer holds a matching
        /// model. An ID of 42 is searched as "00042_prefab(Clone)" or "00042_1_prefab(Clone)", and
        /// the first layer holding either wins.
        /// </summary>
        public override float Filter(object condition)
        {
            float ret = 0f;
            string conditionStr = (string)condition;
            string targetName = conditionStr.Split(separator)[0];
            int imageId = 0;

            imageId = GetHotokeId(targetName);
            if(imageId == 0) {
                imageId = GetEnemyId(targetName);
                if(imageId == 0) {
                    return ret;
                }
            }

            string live2dName = string.Format("{0:D5}_prefab(Clone)", imageId); //画像ID
            string live2dVariantName = string.Format("{0:D5}_1_prefab(Clone)", imageId); //画像ID
            var live2dObjList = LayerManager.Fetch(LayerItem.LIVE2D);
            Transform child;
            foreach(KeyValuePair<float, LayerInfo> kv in live2dObjList) {
                child = kv.Value.obj.transform.Find(live2dName);
                if(child != null) {
                    Debug.LogWarning("find object layerId = " + kv.Key + ", layer info = " + kv.Value.ToString());
                    ret = kv.Key;
                    break;
                }
                if(kv.Value.obj.transform.Find(live2dVariantName) != null) {
                    Debug.LogWarning("find object2 layerId = " + kv.Key + ", layer info = " + kv.Value.ToString());
                    ret = kv.Key;
                    break;
                }
            }
            return ret;
        }

        // 英雄IDを取得する
        private int GetHotokeId(string targetName)
        {
            var targetData = MasterDataManager.Data.Hotoke.Find(a => a.name == targetName);
            return (targetData == null) ? 0 : targetData.hotoke_id;
        }

        // 敵IDを取得する
        private int GetEnemyId(string targetName)
        {
            var targetData = MasterDataManager.Data.EnemyAlbum.Find(a => a.name == targetName);
            int id = 0;
            if (targetData != null) {
                // An image ID like "123_2" yields 123; a non-numeric head makes int.Parse throw.
                string[] arrImage = targetData.image_id.Split ('_');
                id = int.Parse (arrImage [0]);
            }
            return id;
        }
    }
}
