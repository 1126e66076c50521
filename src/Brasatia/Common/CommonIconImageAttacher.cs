/*
 * Shows an icon for an object id whose kind is chosen by an integer type code. Each Load destroys
 * any previous equip icon object and replaces the AssetBundleLoadImage component only when the
 * type code changes, so repeated loads of the same type reuse one component. Type 5 is handled
 * apart: it instantiates an EquipIcon prefab as a child, finds the equip master entry by id, and
 * returns without touching image. The other listed codes add a matching image component, after
 * which the id and size are applied and the image is loaded.
 */
using UnityEngine;

namespace Brasatia.Common
{
    /// <summary>
    /// 共通アイコン画像をアタッチするもの
    /// </summary>
    public class CommonIconImageAttacher : MonoBehaviour
    {
        public AssetBundleLoadImage image;
        public GameEntityID ObjectType;

        /// <summary>
        /// Type code of the last Load; it starts at 0, so the first Load with a non-zero code
        /// replaces any image assigned in the inspector.
        /// </summary>
        private int objectType;
        private GameObject equipIconObject;

        /// <summary>
        /// オブジェクトのロード
        /// </summary>
        /// <param name="id"></param>
        /// <param name="objectType"></param>
        /// <param name="size"></param>
        public void Load(int id, int objectType, AssetBundleLoadImage.Size size)
        {
            Debug.Log("ロード" + id + " - " + objectType);
            if (equipIconObject != null)
            {
                Destroy(equipIconObject);
                equipIconObject = null;
            }
            // Image kinds differ per code, so a component of the old kind is cleared and removed;
            // with the same code it is kept and only given the new id.
            if (image != null && this.objectType != objectType)
            {
                image.Clear();
                Destroy(image);
                image = null;
            }

            this.objectType = objectType;

            if (image == null)
            {
                switch(objectType)
                {
                    case 1:
                        image = this.gameObject.AddComponent<GemImage>();
                        break;
                    case 3:
                        image = this.gameObject.AddComponent<ConsumableImage>();
                        break;
                    case 5:
                        GameObject equipIconprefab = GameObject.Instantiate(CalbeTia.AssetBundleManager.LoadAsset<GameObject>(CalbeTia.AssetbundleID.COMMON_PREFAB, "EquipIconPrefab"));
                        equipIconprefab.transform.SetParent(transform);
                        equipIconObject = equipIconprefab;
                        EquipIcon equipIcon = equipIconprefab.GetComponent<EquipIcon>();
                        Common.Master.EquipMaster equip_master = MasterDataManager.Data.Equip.Find(delegate (Common.Master.EquipMaster each)
                        {
                            return each.equip_id == id;
                        });
                        equipIcon.gameObject.SetActive(true);
                        equipIcon.Load(equip_master);
                        equipIcon.rarityImage.gameObject.SetActive(true);
                        equipIcon.rarityFlame.gameObject.SetActive(true);
                        equipIcon.levelImage.gameObject.SetActive(false);
                        equipIconprefab.transform.localPosition = Vector3.zero;
                        equipIconprefab.transform.localScale = new Vector2(0.5f, 0.5f);
                        // Returns before the shared id, size and Load step, since image stays null
                        // for this type.
                        return;
                    case 6:
                        image = this.gameObject.AddComponent<SeatIconImage>();
                        break;
                    case 2:
                        image = this.gameObject.AddComponent<BillImage>();
                        break;
                    case 11:
                        image = this.gameObject.AddComponent<StoryIconImage>();
                        break;
                    case 9:
                        image = this.gameObject.AddComponent<SceneryIconImage>();
                        break;
                }
            }

            image.Id = id;
            image.size = size;
            image.Load();
        }
    }
}
