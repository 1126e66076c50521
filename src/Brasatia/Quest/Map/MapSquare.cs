/*
 * Plain holder pairing a square ID with its opened and closed images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Quest.Map
{
    public class MapSquare
    {
        public int squareID;
        public Image openedImage;
        public Image closeImage;
    }
}
