/*
 * Shows a damage value as plain decimal text in the serialized Text, replacing whatever text it
 * held before.
 */
using Brasatia.Common.Master;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Battle
{
    public class BattleDamageNumberView : MonoBehaviour
    {
        [SerializeField]
        private Text damageNumberText;

        public void SetDamageNumber(int damage)
        {
            this.damageNumberText.text = damage.ToString();
        }
    }
}
