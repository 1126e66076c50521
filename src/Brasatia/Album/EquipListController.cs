/*
 * Thin wrapper whose Initialize coroutine initializes the equipment list view controller
 * synchronously and then yields one frame; Release does nothing.
 */
using CalbeTia.Manager;
using CalbeTia.MVC;
using Cysharp.Threading.Tasks;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

namespace Brasatia.Album
{
    public class EquipListController : MonoBehaviour
    {
        public EquipListViewController equipListViewController;

        public IEnumerator Initialize()
        {
            equipListViewController.Initialize();
            yield return null;
        }
        public void Release()
        {
        }
    }
}
