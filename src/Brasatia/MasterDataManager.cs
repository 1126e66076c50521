/*
 * A static front for the master data. Data forwards to the generic CalbeTia manager for
 * MasterData, and Load reads a MasterData object through ExternalData under the MASTER id and
 * hands it to that manager, so Data reflects the last Load.
 */
using CalbeTia;
using CalbeTia.Manager;
using UnityEngine;

namespace Brasatia
{
    public static class MasterDataManager
    {
        /// <summary>
        /// マスターデータ
        /// </summary>
        public static MasterData Data
        {
            get
            {
                return CalbeTia.Manager.MasterDataManager<MasterData>.Data;
            }
        }

        public static bool useExternalMaster = false;

        private static readonly string ExternalMasterFileName = "master.bytes";

        static string ExternalMasterSavePath
        {
            get
            {
                return Application.persistentDataPath + "/" + ExternalMasterFileName;
            }
        }

        public static void Load()
        {
            MasterData data = ExternalData.LoadAsObject<MasterData>(ExternalDataId.MASTER());
            CalbeTia.Manager.MasterDataManager<MasterData>.Load(data);
        }
    }
}
