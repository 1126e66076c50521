/*
 * Option popup that wires up its three settings controllers and a close button. Initialize sets up
 * the volume, text speed and other controllers in turn. It then makes the close button play the
 * cancel sound and destroy the popup's own GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Option
{
    /// <summary>
    /// オプションポップアップ (サウンド・文字速度・その他の設定)
    /// </summary>
    public class OptionPopup : MonoBehaviour
    {
        [SerializeField]
        private VolumeController volumeController;
        [SerializeField]
        private TextSpeedController textSpeedController;
        [SerializeField]
        private OtherController otherController;
        [SerializeField]
        private Button closeButton;

        public void Initialize()
        {
            volumeController.Initialize();
            textSpeedController.Initialize();
            otherController.Initialize();

            closeButton.SetPlaySE(CalbeTia.SeId.ID_00002_CANCEL);
            closeButton.onClick.AddListener(() => Destroy(gameObject));
        }
    }
}
