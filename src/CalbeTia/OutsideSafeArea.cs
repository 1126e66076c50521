/*
 * Component holding one Image reference, backGroundImage, for other code to use.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalbeTia
{
    public class OutsideSafeArea : MonoBehaviour
    {
        public Image backGroundImage;
    }
}
