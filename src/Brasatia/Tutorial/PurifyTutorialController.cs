/*
 * Walks the player through a list of balloon messages, each pairing a sprite with text, and the
 * close button advances them. After the last message it runs the caller's callback and changes to
 * the FORMATION scene. It then waits for the transition to end, opens the purify dialog on the
 * PartyViewController found there and destroys its own object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CalbeTia;
using CalbeTia.Manager;
using UniRx;
using UnityEngine.Events;
using Brasatia.Formation;

namespace Brasatia.Tutorial
{
    public class PurifyTutorialController : MonoBehaviour
    {
        //tutorial message data
        [SerializeField]
        List<BalloonMessageList> purifyMessagePair;

        [Serializable]
        struct BalloonMessageList
        {
            public List<BalloonMessagePair> list;
        }

        [Serializable]
        struct BalloonMessagePair
        {
            public Sprite hotokeImage;
            [TextArea(1, 4)]
            public string message;
        }
        //tutorial ballon scipt
        IDisposable disposable;
        /// <summary>
        /// Index of the message on screen; it is reset to 0 for each list.
        /// </summary>
        int ballonPart = 0;
        public Image balloonHotokeImage;
        public GameObject bg;
        public GameObject balloonRoot;
        public Text ballonText;
        public Button ballonClose;

        //tutorial phase(4-2)
        public void PurifyTutorialStart(Action turorialCallback)
        {
            // Only the first message list is used here.
            BallonMessageListSet(purifyMessagePair[0].list, () =>
            {
                StartCoroutine(JumpPollution(turorialCallback));
            });
        }

        //tutorial ballon scipt
        void BallonMessageListSet(List<BalloonMessagePair> pairList, UnityAction callback = null)
        {
            ballonPart = 0;
            balloonRoot.SetActive(true);
            // The list needs at least one entry, since index 0 is shown immediately.
            BallonMessageSet(pairList[ballonPart]);
            disposable = ballonClose
                .OnClickAsObservable()
                .Subscribe(_ =>
                {
                    ballonPart++;
                    // E.g. with three messages, the first two clicks show entries 1 and 2, and the
                    // third makes ballonPart 3, equal to Count, which closes the balloon.
                    if (ballonPart == pairList.Count)
                    {
                        balloonRoot.SetActive(false);
                        // Unsubscribes so later clicks on the close button do nothing; AddTo also
                        // ends the subscription when this component is destroyed.
                        disposable.Dispose();
                        if (callback != null)
                        {
                            callback();
                        }
                    }
                    else
                    {
                        BallonMessageSet(pairList[ballonPart]);
                    }
                }).AddTo(this);
        }

        void BallonMessageSet(BalloonMessagePair ballonMessagePair)
        {
            balloonHotokeImage.sprite = ballonMessagePair.hotokeImage;
            ballonText.text = ballonMessagePair.message;
        }

        IEnumerator JumpPollution(Action callback)
        {
            callback();

            //再編成に直接飛ばす
            SceneSystemManager.ChangeScene(SceneID.FORMATION);
            // Waiting lets the formation scene load, so FindObjectOfType can find its
            // PartyViewController.
            yield return SceneSystemManager.WaitForEndTransition();

            FindObjectOfType<PartyViewController>().ShowPurifyDialog(false);
            Destroy(this.gameObject);
        }
    }
}
