/*
 * Shows the cost icon for a gacha play button. SetIcon hides the gem, yuuen and ticket images,
 * then turns on at most one of them from the object type and, for points, the bill id.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.GachaTop
{
    public class GachaPlayButton : MonoBehaviour
    {
        [SerializeField]
        private Image _jewelIcon = null;
        [SerializeField]
        private Image _yuuenIcon = null;
        [SerializeField]
        private Image _ticketIcon = null;

        /// <summary>
        /// All three serialized images must be assigned; a missing one throws on the first
        /// SetActive call.
        /// </summary>
        public void SetIcon(ObjectType objType, int billId)
        {
            // All three are hidden first, so calling this again never leaves an icon from an
            // earlier cost showing.
            _jewelIcon.gameObject.SetActive(false);
            _yuuenIcon.gameObject.SetActive(false);
            _ticketIcon.gameObject.SetActive(false);

            switch (objType)
            {
                case ObjectType.GEM:
                    _jewelIcon.gameObject.SetActive(true);
                    break;
                // POINT covers several currencies, so billId picks yuuen or the shared ticket
                // icon.
                case ObjectType.POINT:
                    switch (billId)
                    {
                        case (int)Bill.YUUEN:
                            _yuuenIcon.gameObject.SetActive(true);
                            break;
                        // Any unlisted bill or object type leaves all three icons hidden.
                        case (int)Bill.COMMON_TICKET:
                        case (int)Bill.RARER_TICKET:
                        case (int)Bill.CHARA_TICKET:
                            _ticketIcon.gameObject.SetActive(true);
                            break;
                    }
                    break;
            }
        }

        void Start()
        {

        }

        void Update()
        {

        }
    }
}
