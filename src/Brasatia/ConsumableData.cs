/*
 * Wraps a user's owned consumable record and reads its name, type, description and summary from
 * the master table row with the same consumable_id.
 */
using System;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;

namespace Brasatia
{
    [System.Serializable]
    public class ConsumableData
    {
        /// <summary>
        /// With the default null argument, data stays unset, and SetData must be called before any
        /// property backed by the master row is read.
        /// </summary>
        public ConsumableData(UserConsumable value = null)
        {
            if (value != null)
            {
                SetData(value);
            }
        }

        public UserConsumable data { get; private set; }

        public void SetData(UserConsumable value)
        {
            data = value;
            master = null;
        }

        /// <summary>
        /// Cached on first lookup and cleared by SetData, so changing data to another
        /// consumable looks up its master again.
        /// </summary>
        ConsumableMaster master;
        public ConsumableMaster GetMasterData()
        {
            if(master == null)
            {
                // A null result, when no row matches, is not remembered, so the search runs again
                // on the next call.
                master = MasterDataManager.Data.Consumable.Find(each =>
                    each.consumable_id == data.consumable_id
                );
            }

            return master;
        }
        public int CousumableID
        {
            get
            {
                // Returns the master row's id rather than data's; the two are equal because the
                // lookup above matches on it.
                return GetMasterData().consumable_id;
            }
        }
        public int ItemType
        {
            get
            {
                return GetMasterData().type;
            }
        }
        public string Name
        {
            get
            {
                return GetMasterData().name;
            }
        }
        public string Description
        {
            get
            {
                return GetMasterData().description;
            }
        }
        public string Summary
        {
            get
            {
                return GetMasterData().summary;
            }
        }
    }
}
