/*
 * Holds the close button and text field of a full-text panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Shop
{
    public class LawFullTextObject : MonoBehaviour
    {
        public Button closeButton;
        public Text fullText;
    }
}
