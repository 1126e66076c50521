/*
 * Deactivates the effect's own GameObject when InactiveEffect is called.
 */
using UnityEngine;
using UnityEngine.UI;


namespace Brasatia.Quest.Event
{
    public class PointGetEffect : MonoBehaviour
    {

        public void InactiveEffect(){
            gameObject.SetActive(false);
        }


    }
}
