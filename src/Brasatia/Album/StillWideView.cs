/*
 * Records where the chosen still sits in the supplied list before the base class loads it. The
 * view closes with the cancel sound and the BackAction callback.
 */
using CalbeTia;
using CalbeTia.Manager;
using Cysharp.Threading.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common.Master;

namespace Brasatia.Album
{
    public class StillWideView : StillWideViewBase
    {
        //イベント画像用
        public override IEnumerator Initialize()
        {
            yield return base.Initialize();
        }

        //@1175***********************************************
        public override void Load(StillMaster data, List<StillMaster> stillMasterList)
        {
            //現在のリストを再構築
            this.stillMasterList = stillMasterList;
            // IndexOf gives -1 when data is not in the list, for example when a different instance
            // is passed.
            selectIndex = stillMasterList.IndexOf(data);

            //親にまかせる
            base.Load(data, stillMasterList);
        }
        //@1175***********************************************

        public override void OnBackButtonClicked()
        {
            SoundConfigure.Play(SeId.ID_00002_CANCEL);

            //終了を伝え親を非表示
            if (BackAction != null) BackAction();
            // BackAction is not cleared here, so it runs again on the next close.
            gameObject.SetActive(false);
        }
    }
}
