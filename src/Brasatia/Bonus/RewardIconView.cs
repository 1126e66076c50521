/*
 * Displays one reward icon made of an item id, a count label, a received marker and a stamp
 * animation. Setting num or receive updates the linked UI object as well as the stored value,
 * while itemId only stores its value. The visible, sprite and icon members pass straight through
 * to the GameObject or the icon component.
 */
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;

namespace Brasatia.Bonus
{
    public class RewardIconView : MonoBehaviour
    {
        private int _itemId;
        private int _num;
        private bool _receive;
        [SerializeField]
        private RewardIconImage _icon;
        [SerializeField]
        private Text _numText;
        [SerializeField]
        private GameObject _received;

        public int itemId
        {
            get
            {
                return _itemId;
            }
            set
            {
                _itemId = value;
            }
        }
        public int num
        {
            get
            {
                return _num;
            }
            set
            {
                _numText.text = "×" + value;
                // A count of exactly 1 shows an empty label, so "×1" is never displayed; any other
                // value, including 0 or a negative number, shows "×" followed by that number.
                if ( value == 1 )
                {
                    _numText.text = string.Empty;
                }
                _num = value;
            }
        }
        public bool receive
        {
            get
            {
                return _receive;
            }

            set
            {
                // The marker object is shown or hidden to match the flag, so the view and the
                // stored value stay in step.
                _received.gameObject.SetActive(value);
                _receive = value;
            }
        }

        public bool visible
        {
            set
            {
                gameObject.SetActive(value);
            }
        }

        public Sprite sprite
        {
            set
            {
                _icon.sprite = value;
            }
        }


        public RewardIconImage icon
        {
            get
            {
                return _icon;
            }
            set
            {
                _icon = value;
            }
        }

        public void StampAnimationPlay()
        {
            // Fires the "Play" trigger on the Animator attached to the received marker, so that
            // object needs an Animator component.
            _received.GetComponent<Animator>().SetTrigger("Play");
        }

    }
}
