/*
 * Plain record for one inventory entry, filled once through its constructor and read by the
 * inventory views: its id and item type together select the icon sprite, and num is shown as the
 * count.
 */
using CalbeTia;
using Brasatia.ItemInventory;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.ItemInventory
{
    public class ItemDetailData
    {
        public int id;
        public string name;
        public string description;
        public int num;
        public string expire_at;
        public int objectType;
        public ItemInventoryController.ItemType itemType;
     

        public ItemDetailData(int id, string name, string description, int num, string expire_at, int objectType, ItemInventoryController.ItemType itemType)
        {
            this.id = id;
            this.name = name;
            this.description = description;
            this.num = num;
            this.expire_at= expire_at;
            this.objectType = objectType;
            this.itemType = itemType;
        }
    }

}
