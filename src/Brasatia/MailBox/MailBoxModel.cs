/*
 * Loads the player's mailbox from the server, keeps a display filter, claims mail by id and looks
 * up master records for mail contents. Initialize sends a fetch and yields until the fetch
 * callback stores the mailbox. Claiming mail follows the same path: send a request, then handle
 * the reply in a callback. isComplete is cleared before each request and set again only when a
 * reply has status 1, so callers can poll it to see whether the latest request has finished.
 */
using System.Collections;
using System.Collections.Generic;
using CalbeTia;
using CalbeTia.CommunicationProtocol;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Common.Master;
using Brasatia.Protocol.Mailbox.Fetch;
using Brasatia.Protocol.Mailbox.Receive;
using UnityEngine.Events;
using System.Linq;

namespace Brasatia.MailBox {
  public class MailBoxModel : BrasatiaModelBase {
    /// <summary>
    /// Set only by a successful fetch callback. Initialize waits on it, so if the fetch fails, that
    /// coroutine keeps yielding every frame.
    /// </summary>
    bool _initialized = false;

    public bool isComplete = false;

    public MailBoxFilter currentFilter = new MailBoxFilter();

    public MailBoxModel() {
    }

    /// <summary>
    /// Coroutine that yields one frame at a time until the fetch succeeds, then yields one more
    /// frame before it finishes.
    /// </summary>
    public IEnumerator Initialize() {
      SendMailBoxRequest();
      while (!_initialized) yield return null;
      yield return null;
    }

    /// <summary>
    /// Reads indices 0 through 9, so the list needs at least ten entries or the indexing throws.
    /// Furniture shares index 8 with checkFurnitureC. Scenery, title and scene all share index 6
    /// with checkItem.
    /// </summary>
    public void SettingFilter(List<bool> settingList) {
      currentFilter.checkLimit = settingList[0];
      currentFilter.nonCheckLimit = settingList[1];
      currentFilter.checkDiamond = settingList[2];
      currentFilter.checkHotoke = settingList[3];
      currentFilter.checkJintsuu = settingList[4];
      currentFilter.checkSeat = settingList[5];
      currentFilter.checkItem = settingList[6];
      currentFilter.checkCurrency = settingList[7];
      currentFilter.checkFurnitureC = settingList[8];
      currentFilter.checkFriendP = settingList[9];
      currentFilter.checkFurniture = settingList[8];
      currentFilter.checkScenery = settingList[6];
      currentFilter.checkTitle = settingList[6];
      currentFilter.checkScene = settingList[6];

    }

    public MailBoxFilter GetMailBoxFilter() {
      return currentFilter;
    }

    /// <summary>
    /// Sets every filter flag to true before fetching. Thirteen entries are built, but
    /// SettingFilter reads only the first ten.
    /// </summary>
    public void SendMailBoxRequest() {
      List<bool> settingList = new List<bool>();

      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);
      settingList.Add(true);

      SettingFilter(settingList);



      RequestMailboxFetch request = new RequestMailboxFetch();
      isComplete = false;
      Protocol_MailboxFetch.Send(request, ReseiveMailBoxFetchRequest, true);

    }

    /// <summary>
    /// Any status other than 1 leaves both _initialized and isComplete false.
    /// </summary>
    void ReseiveMailBoxFetchRequest(ResponseCommon<ResponseMailboxFetch> res) {
        if (res.status == 1) {
        SaveResponseMailBox(res.data.result.mailbox);
        _initialized = true;
        isComplete = true;
      }
    }

        /// <summary>
        /// Passes the id string through unchanged as the request's ids field.
        /// </summary>
        public void SendMailBoxReceiveRequest(string receiveIds) {
      RequestMailboxReceive request = new RequestMailboxReceive();
      request.ids = receiveIds;
      isComplete = false;
      Protocol_MailboxReceive.Send(request, ReseiveMailBoxReceiveRequest, true);
    }

    /// <summary>
    /// On status 1, stores the updated mailbox and the claimed results, then refreshes the header.
    /// Other statuses leave isComplete false.
    /// </summary>
    void ReseiveMailBoxReceiveRequest(ResponseCommon<ResponseMailboxReceive> res) {
      if (res.status == 1) {
        SaveResponseMailBox(res.data.result.mailbox);
        SaveResponseMailBoxReceive(res.data.result.result);
        isComplete = true;
        HeaderManager.controller.UpdateHeader();
      }
    }

    /// <summary>
    /// Each lookup here and below uses First. It throws InvalidOperationException when no record
    /// has the id, and returns the earliest match if an id repeats.
    /// </summary>
    public HotokeMaster GetHotokeMaster(int hotokeId) {
      return MasterDataManager.Data.Hotoke.First(a => a.hotoke_id == hotokeId);
    }

    public EquipMaster GetEquipMaster(int equipId) {
      return MasterDataManager.Data.Equip.First(a => a.equip_id == equipId);
    }

    public SeatMaster GetSeatMaster(int seat_id) {
      return MasterDataManager.Data.Seat.First(a => a.seat_id == seat_id);
    }

    public BillMaster GetBillMaster(int billId) {
      return MasterDataManager.Data.Bill.First(a => a.bill_id == billId);
    }

    public ConsumableMaster GetConsumableMaster(int consumableId) {
      return MasterDataManager.Data.Consumable.First(a => a.consumable_id == consumableId);
    }

    public FurnitureMaster GetFurnitureMaster(int furnitureId) {
      return MasterDataManager.Data.Furniture.First(a => a.furniture_id == furnitureId);
    }

    public SceneryMaster GetSceneryMaster(int sceneryId) {
      return MasterDataManager.Data.Scenery.First(a => a.scenery_id == sceneryId);
    }

    public TitleMaster GetTitleMaster(int titleId) {
      return MasterDataManager.Data.Title.First(a => a.title_id == titleId);
    }

    public SceneMaster GetSceneMaster(int sceneId) {
      return MasterDataManager.Data.Scene.First(a => a.scene_id == sceneId);
    }



  }
}
