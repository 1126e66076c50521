/*
 * Sends the quest-finish and friend requests and keeps each response, signalling completion
 * through flags that callers poll every frame. Both requests share isComplete, and each callback
 * sets it only when the status is 1. Initialize waits on _initialized instead, which only the
 * finish callback sets.
 */
using CalbeTia.CommunicationProtocol;
using Brasatia.Common;
using Brasatia.Protocol.Quest.Finish;
using Brasatia.Protocol.Quest.Friend;
using System.Collections;
using UnityEngine.Events;

namespace Brasatia.Battle {
    public class BattleResultModel : BrasatiaModelBase {
        private bool _initialized;
        public bool isComplete;
        public ResponseQuestFinish resultReceiveData;
        public ResponseQuestFriend friendReceiveData;
        
        public IEnumerator Initialize() {
            
            SendBattleResultRequest();

            while (!_initialized) {
                yield return null;
            }

            yield return null;
        }

        /// <summary>
        /// バトルリザルト情報をリクエストする
        /// </summary>
        public void SendBattleResultRequest() {
            var request = new RequestQuestFinish();
            Protocol_QuestFinish.Send(request, ReseiveBattleResultRequest, true, 0);
        }

        /// <summary>
        /// バトルリザルト情報の受けとり
        /// </summary>
        /// <param name="res"></param>
        private void ReseiveBattleResultRequest(ResponseCommon<ResponseQuestFinish> res) {
            // Only status 1 stores the result and raises the flags; any other status leaves the
            // data and both flags untouched.
            if (res.status == 1) {
                resultReceiveData = res.result;
                _initialized = true;
                isComplete = true;
            }
        }
        
        /// <summary>
        /// 仏友申請API送信
        /// </summary>
        public void SendFriendRequest() {
            var request = new RequestQuestFriend();
            // The flag is cleared before sending because the finish response has already set it to
            // true. Without this, a caller polling isComplete would stop at once while
            // friendReceiveData is still unset.
            isComplete = false;
            Protocol_QuestFriend.Send(request, ReseiveFriendRequest, true, 0);
        }

        /// <summary>
        /// 仏友申請の受け取り
        /// </summary>
        /// <param name="res"></param>
        private void ReseiveFriendRequest(ResponseCommon<ResponseQuestFriend> res) {
            if (res.status == 1) {
                friendReceiveData = res.result;
                isComplete = true;
            }
        }
    }
}
