/*
 * Entry point for the seat album list: Initialize sets up the list view controller and then yields
 * one frame, and Release does nothing.
 */
using Brasatia.Common.Master;
using Brasatia.Protocol.Album;
using Brasatia.Protocol.Album.Get;
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using UnityEngine;

namespace Brasatia.Album
{
    public class SeatListController : MonoBehaviour
    {
        public SeatListViewController seatListViewController;

        public IEnumerator Initialize()
        {
            seatListViewController.Initialize();
            yield return null;
        }

        public void Release()
        {
        }
    }
}
