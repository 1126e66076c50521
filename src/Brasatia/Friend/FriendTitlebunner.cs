/*
 * Shows the title image for a positive title id by loading its medium-size sprite into the
 * attached Image, and hides the object when the id is zero or negative.
 */
using Brasatia.Helper.Icon;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Friend
{
    public class FriendTitlebunner : MonoBehaviour
    {

        public int titleId
        {
            set
            {
                if (0 < value)
                {
                    Image im = GetComponent<Image>();
                    im.sprite = Title.GetSprite(value, IconSize.M);
                    gameObject.SetActive(true);
                }
                else
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
