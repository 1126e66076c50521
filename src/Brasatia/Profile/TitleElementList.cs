/*
 * A list of TitleElement bound to UserMission data. It republishes each selection on
 * OnSelectMission and, after every update, reorders the elements and shows only those whose
 * missions appear in the sorted list.
 */
using CalbeTia.Object;
using Brasatia.Common;
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Protocol.Mission.Close;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Profile {
  public class TitleElementList : ElementList<TitleElement, Brasatia.Protocol.DataFormat.UserData.UserMission> {
    public Subject<TitleElement> OnSelectMission { get; private set; }

    public override void Initialize() {
      base.Initialize();
      // Created here, so subscribers must attach after Initialize has run.
      OnSelectMission = new Subject<TitleElement>();
    }
    protected override void SelectElement(TitleElement element) {
      base.SelectElement(element);
      // The base selection runs first, then subscribers receive the chosen element.
      OnSelectMission.OnNext(element);
    }

    public override void UpdateElement(List<Protocol.DataFormat.UserData.UserMission> list, bool refreshSelect = true) {
      base.UpdateElement(list, refreshSelect);
      ChangeElement(list);
    }

    /// <summary>
    /// elementを選択中タブに合わせて入れ替える
    /// </summary>
    /// <param name="list"></param>
    public void ChangeElement(List<UserMission> list) {
      var sort = GetSortList(list);

      // Hiding everything first means elements whose mission is not in the sorted list stay
      // hidden.
      foreach (var element in elementBuffer) {
        element.gameObject.SetActive(false);
      }

      for (int i = 0; i < sort.Count; i++) {
        // Elements are matched by the mission_id already in their Data, then given the new item
        // and moved to sibling index i, so on-screen order follows the sorted list.
        var element = elementBuffer.Find(each => each.Data.mission_id == sort[i].mission_id);
        element.SetData(sort[i]);
        element.transform.SetSiblingIndex(i);
        element.gameObject.SetActive(true);
      }
    }
  }
}
