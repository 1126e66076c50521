/*
 * Tutorial popup that pages through slideImage with left and right buttons and, when closed,
 * reports its flag to the server as cleared.
 */
using CalbeTia;
using CalbeTia.Manager;
using Brasatia.Common;
using Brasatia.Protocol.Tutorial.Update;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Tutorial
{
    public class TutorialPopup : CommonPopup
    {

        public Consts.TutorialProgress flag;

        public Image baseImage;
        public List<Sprite> slideImage;

        public Button leftBtn;
        public Button rightBtn;

        private int currentIdx;

        public override void Initialize()
        {
            base.Initialize();
            ChangeIndex(0);
            leftBtn.OnClickAsObservable().Subscribe(_ => ChangeIndex(currentIdx - 1)).AddTo(this);
            rightBtn.OnClickAsObservable().Subscribe(_ => ChangeIndex(currentIdx + 1)).AddTo(this);
            // Take(1) sends the update only for the first close click. Input stays blocked until
            // the reply arrives and the flag is updated locally.
            closeButton.OnClickAsObservable().Take(1).Subscribe(_ => TutorialUpdate()).AddTo(this);
        }

        private void TutorialUpdate() {
            SceneSystemManager.SetInputBlocking(true);
            Protocol_TutorialUpdate.Send(new RequestTutorialUpdate()
            {
                flag = (int)flag,
            }, (res) =>
            {
                GameData.UpdateUserTutorialFlag(flag);

                SceneSystemManager.SetInputBlocking(false);
            });
        }

        public void ChangeIndex(int index) {
            // Clamping keeps the index inside the slide list; with three slides, ChangeIndex(-1)
            // shows slide 0 and ChangeIndex(5) shows slide 2. The left button is hidden on the
            // first slide and the right on the last.
            currentIdx = Mathf.Clamp(index, 0, slideImage.Count - 1);
            baseImage.sprite = slideImage[currentIdx];
            leftBtn.gameObject.SetActive(currentIdx != 0);
            rightBtn.gameObject.SetActive(currentIdx != slideImage.Count -1);
        }
    }
}
