/*
 * Shows or hides a badge GameObject through a write-only visibleBadge property.
 */
using UnityEngine;
namespace Brasatia.Menu
{
    public class ButtonBadge : MonoBehaviour
    {
        [SerializeField]
        private GameObject _badge;
        public bool visibleBadge
        {
            set { _badge.SetActive(value); }
        }
        
    }
}
