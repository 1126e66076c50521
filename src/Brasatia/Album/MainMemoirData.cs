/*
 * MonoBehaviour that stores one SceneMaster, set through its constructor.
 */
namespace Brasatia.Album
{
    using Brasatia.Common.Master;
    using UnityEngine;

    public class MainMemoirData : MonoBehaviour
    {
        public SceneMaster master;

        public MainMemoirData(SceneMaster master)
        {
            this.master = master;
        }
    }
}
