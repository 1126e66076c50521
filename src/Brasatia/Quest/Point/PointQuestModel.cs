using CalbeTia;
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Data;
using Brasatia.Quest;
using Brasatia.Quest.Point;
using Brasatia.Server;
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
