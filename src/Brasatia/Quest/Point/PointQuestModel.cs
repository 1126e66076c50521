using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Quest;
using Brasatia.Quest.Point;
using UniRx;
using UnityEngine;

namespace Brasatia.Quest.Point
{
    /// <summary>
    /// Empty component with no behaviour.
    /// </summary>
    public class PointQuestModel : MonoBehaviour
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
