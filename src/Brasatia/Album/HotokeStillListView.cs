/*
 * Hotoke icon list that leads into a single Hotoke's still list. Initialize prepares the child
 * CharacterStillListController and hides it. ShowView reveals the child, fills it for the chosen
 * Hotoke, hooks its back button to re-show this list, and hides this list.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;
using Brasatia.Common.Master;
using UniRx;
using System.Linq;
using CalbeTia.Manager;

namespace Brasatia.Album
{
    // ちっちゃい神アルバム一覧管理
    public class HotokeStillListView : ListViewBase<HotokeAlbumIcon>
    {
        private const int CHARACTER_SCNENARIO_CATEGORY = 4;

        public CharacterStillListController characterStillListController;

        public void Initialize()
        {
            // The child is initialized before it is hidden, so its listeners exist before it is
            // first shown.
            this.characterStillListController.Initialize();
            this.characterStillListController.gameObject.SetActive(false);
        }

        public void Release()
        {
        }

        public void ShowView(AlbumHotokeData hotokeData, List<AlbumSceneData> albumList)
        {
            this.characterStillListController.gameObject.SetActive(true);
            // The child receives the Hotoke and the album scene list and rebuilds its icons.
            this.characterStillListController.characterStillListViewController.SetIcon(hotokeData, albumList);

            // Each ShowView call adds a handler here; every one of them reactivates this list on
            // back.
            this.characterStillListController.characterStillListViewController.listView.BackAction += () =>
            {
                this.gameObject.SetActive(true);
            };

            this.gameObject.SetActive(false);
        }

        /// <summary>
        /// Turns a party string into ids by replacing non-digits with spaces and parsing the
        /// remaining runs. For example, "[4,9]" gives [4, 9] and "[]" gives none.
        /// </summary>
        private List<int> GetPartyHotokeIds(string partyHotoke)
        {
            Regex regex = new Regex(@"[^0-9]");
            string replace = regex.Replace(partyHotoke, " ");

            var tmp = replace.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var idList = new List<int>();
            tmp.ToList().ForEach(a => idList.Add(int.Parse(a)));



            return idList;
        }
    }
}
