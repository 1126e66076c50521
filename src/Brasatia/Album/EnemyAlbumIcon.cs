/*
 * Draws one cell of the enemy album grid. Load activates the cell and stores its master row. An
 * entry the player owns shows its battle sprite and name, and any other entry shows an empty
 * placeholder. Clear empties and hides the cell.
 */
using CalbeTia;
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Album
{
    public class EnemyAlbumIcon : MonoBehaviour
    {
        [SerializeField]
        private Text Name;

        [SerializeField]
        private Image CharaImage;

        [SerializeField]
        private GameObject StatusObj;

        [SerializeField]
        private GameObject EmptyObj;

        public EnemyAlbumMaster enemyData;

        public Button button;

        public void Load(EnemyAlbumMaster data, bool statusView = true)
        {
            enemyData = data;
            base.gameObject.SetActive(true);
            if (statusView)
            {
                // The sprite name joins image_id, element and "_L". For example, image_id 12 with
                // element 3 gives "12_3_L", which is loaded from the battle bundle's Enemy set.
                string spriteName = enemyData.image_id + "_" + enemyData.element + "_L";
                CharaImage.SetSpriteByAsset(AssetbundleID.BATTLE, spriteName, "Enemy", asNativeSize: false);
                CharaImage.transform.localScale = Vector3.one * 0.5f;
                Name.text = data.name;
            }
            // Exactly one of the status and empty objects is shown.
            StatusObj.SetActive(statusView);
            EmptyObj.SetActive(!statusView);
        }

        public void Clear()
        {
            // After Clear, enemyData is null.
            enemyData = null;
            base.gameObject.SetActive(false);
        }
    }
}
