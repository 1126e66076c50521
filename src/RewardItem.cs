/*
 * Inspector-assigned references to a reward icon image and an item number text.
 */
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;

public class RewardItem : MonoBehaviour {
    public RewardIconImage itemIcon;
    public Text itemNumText;
}
