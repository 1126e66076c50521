/*
 * Runs the result screen's setup as a coroutine. It hides the header, makes a new model and sends
 * the finish request, and initializes the view while that request is in flight. It then polls
 * model.isComplete every frame, waits for the scene transition to end, and passes the response to
 * the view. SendFriendAPI polls the same flag, so Initialize must have created model first.
 */
using System.Collections;
using UnityEngine;
using CalbeTia.Manager;
using Brasatia.Protocol.Quest.Finish;
using Brasatia.Protocol.Quest.Friend;

namespace Brasatia.Battle
{
    public class BattleResultController : MonoBehaviour
    {
        public BattleResultView view;
        public BattleResultModel model;
        
        public IEnumerator Initialize()
        {
            HeaderManager.controller.headerVisible = false;
            model = new BattleResultModel();
            model.SendBattleResultRequest();
            yield return view.DoInitialize();
            while (!model.isComplete)
            {
                yield return null;
            }
            yield return SceneSystemManager.WaitForEndTransition();
            view.SetDataInit(model.resultReceiveData);
        }
        
        public IEnumerator SendFriendAPI()
        {
            model.SendFriendRequest();
            while (!model.isComplete)
            {
                yield return null;
            }
            view.ShowFriendFinishDialog(model.friendReceiveData);
        }
    }
}
