/*
 * A coroutine that initialises the enemy list view controller and then yields one frame. Release
 * does nothing.
 */
using CalbeTia;
using CalbeTia.Manager;
using System.Collections;
using UniRx;
using UnityEngine;

namespace Brasatia.Album
{
    public class EnemyListController : MonoBehaviour
    {
        public EnemyListViewController enemyListViewController;

        public IEnumerator Initialize()
        {
            enemyListViewController.Initialize();
            yield return null;
        }

        public void Release()
        {
        }
    }
}
