using UnityEngine;

namespace Brasatia.Quest.Hotoke
{
    public class HotokeQuestModel : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
