/*
 * Shows the result dialog for a garden post: a success view filled with the count and points from
 * the post response, or a failed view. Both close buttons run closeAction at most once, clear it
 * and hide the dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Brasatia.Protocol.Garden.Post;
using System;

namespace Brasatia.Protocol.Garden
{
    public class FriendPointController : MonoBehaviour
    {
        public GameObject successView;

        public GameObject failedView;

        public Button circleCloseButton;

        public Button roundedCornersCloseButton;

        public Text textGetUserCount;

        public Text textGetPoint;

        public Brasatia.Protocol.Garden.Post.ResponseGardenPost gardenPostData;

        public ResponseGarden gardenData;

        /// <summary>
        /// Cleared after it runs, so one assignment fires only on the first close.
        /// </summary>
        public Action closeAction;

        // Start is called before the first frame update
        void Start()
        {
			circleCloseButton.SetPlaySE( CalbeTia.SeId.ID_00002_CANCEL );
            circleCloseButton.onClick.AsObservable().Subscribe(_ =>
            {
                if (closeAction != null)
                {
                    closeAction();
                    closeAction = null;
                }
                gameObject.SetActive(false);
            });

			roundedCornersCloseButton.SetPlaySE( CalbeTia.SeId.ID_00001_CONFIRM );
            roundedCornersCloseButton.onClick.AsObservable().Subscribe(_ =>
            {
                if (closeAction != null)
                {
                    closeAction();
                    closeAction = null;
                }
                gameObject.SetActive(false);
            });
        }

        public void ShowFriendPointDialog(bool isSuccessView, Brasatia.Protocol.Garden.Post.ResponseGardenPost setPostData = null, ResponseGarden setGardenData = null)
        {
            bool isFailedView = !isSuccessView;

            gameObject.SetActive(true);

            gardenPostData = setPostData;
            gardenData = setGardenData;

            successView.SetActive(isSuccessView);
            failedView.SetActive(isFailedView);

            // The post response is only read for the success view, so setPostData must be non-null
            // then and may be null for a failure.
            if (isSuccessView)
            {
                textGetUserCount.text = gardenPostData.count.ToString();
                textGetPoint.text = gardenPostData.got_point.ToString();
            }
        }
    }
}
