/*
 * A list element showing one reward: an icon loaded by object id and type, a quantity label, and a
 * detail button that opens an item popup. SetData replaces the button's listeners each time, so a
 * click shows the data from the latest call. Clear empties the icon image and the label.
 */
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.Common;
using CalbeTia;
using CalbeTia.Object;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class ResultRewardElement : Element<RewardInfo>
    {
        public  CommonIconImageAttacher         icon;
        public  Text                            rewardNum;
        public  Button                          detaillButton;
        public GameObject                       popupPrefab;
        public Transform popupAnchor;

        public override void Clear()
        {
            // Both the attacher and its image are checked before clearing.
            if (icon != null && icon.image != null)
            {
                icon.image.Clear();
                // The reference is kept, so a later SetData on the same element can reuse the icon.
            }
            rewardNum.text = string.Empty;
        }
        
        public override void SetData(RewardInfo data)
        {
            icon.Load(data.object_id, data.object_type, AssetBundleLoadImage.Size.small);
            // Quantity gets a "×" prefix, e.g. 5 shows "×5".
            rewardNum.text = "×" + data.object_quantity;
            // Adds a listener on every SetData call; listeners from earlier calls are removed
            // first.
            detaillButton.onClick.RemoveAllListeners();
            detaillButton.onClick.AddListener(() =>
            {
                // Each click creates a new popup instance from the prefab.
                ResultItemPopup tmp = UnityEngine.Object.Instantiate(popupPrefab).GetComponent<ResultItemPopup>();
                CommonDialog.ShowAsDialog(tmp.transform);

                // Initialize runs before SetView, and the data shown is the RewardInfo captured by
                // this SetData call.
                tmp.Initialize();
                tmp.onResultDestory = true;
                tmp.SetView(data);
                // 中央に配置
                tmp.transform.localPosition = Vector3.zero;
                // Zero local position and unit scale put the popup at the center of its parent at
                // normal size.
                tmp.transform.localScale = Vector3.one;
        });
        }
        
    }
}
