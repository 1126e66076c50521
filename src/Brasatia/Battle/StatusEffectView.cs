/*
 * A component holding one battle member status together with the turn text and effect-type image;
 * it has no behavior.
 */
using Brasatia.Protocol.DataFormat.QuestData;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class StatusEffectView : MonoBehaviour
    {
        public BattleMemberStatus status;
        public Text                     turn;
        public Image                    effectType;
    }
}
