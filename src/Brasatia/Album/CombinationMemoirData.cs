/*
 * Component that holds one SceneMaster row, set through its constructor.
 */
using Brasatia.Common.Master;
using UnityEngine;

namespace Brasatia.Album
{
    public class CombinationMemoirData : MonoBehaviour
    {
        public SceneMaster master;

        public CombinationMemoirData(SceneMaster master)
        {
            this.master = master;
        }
    }
}
