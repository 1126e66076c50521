using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Brasatia.Album
{
    /// <summary>
    /// Voice tab of the character page. Initialize fixes the order of the line flags, and SetView
    /// waits for the voice controller and then binds each voice button. Button i takes
    /// voiceDataList[i] and the flag result at position i of voiceFlagList.
    /// </summary>
    public class HotokeVoiceTabView : MonoBehaviour
    {
        [SerializeField]
        Transform Anchor;
        [SerializeField]
        VoiceButton VoiceButton;
        [SerializeField]
        AlbumVoiceController voiceController;
        [SerializeField]
        VoiceButtonController voiceButtonController;
        public List<VoiceButton> VoiceButtonList;
        public AlbumHotokeData data;
        VoiceButton currentPlayButton;

        /// <summary>
        /// Order matters: position i gives the flag passed to VoiceButtonList[i].
        /// </summary>
        List<HotokeListViewController.SerifFlag> voiceFlagList;

        public IEnumerator Initialize()
        {
            voiceFlagList = new List<HotokeListViewController.SerifFlag>();
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_GET);
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_MANDALA_SQUARE_ATK);
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_MANDALA_SQUARE_DEF);
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_MANDALA_SQUARE_CRI);
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_MANDALA_SQUARE_SCENE);
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_MANDALA_OPEN);
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_MANDALA_COMPLETE);
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_ANNIVERSARY_1ST);
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_ANNIVERSARY_2ND);
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_USER_ANNIVERSARY_1ST);
            voiceFlagList.Add(HotokeListViewController.SerifFlag.SERIF_FLAG_USER_ANNIVERSARY_2ND);
            yield return null;
        }
        /// <summary>
        /// Waits for voiceController.DoInitialize because SetVoiceButtonList reads its
        /// voiceDataList.
        /// </summary>
        public IEnumerator SetView(AlbumHotokeData data)
        {
            this.data = data;
            yield return voiceController.DoInitialize();
            SetVoiceButtonList();
        }
        void SetVoiceButtonList()
        {
            var activeList = GetActiveVoiceList();
            // Buttons with no matching voice data entry are left as they are.
            for (var i = 0; i < VoiceButtonList.Count; i++)
            {
                if (i < voiceController.voiceDataList.Count)
                {
                    var btn = VoiceButtonList[i];
                    btn.SetView(data, voiceController.voiceDataList[i].voiceId, voiceButtonController, activeList[i]);
                    // Clears old handlers so that calling SetView again does not stack clicks.
                    btn.button.onClick.RemoveAllListeners();
                    btn.button.onClick.AddListener(() =>
                    {
                        // Keeps the last clicked button in currentPlayButton before it plays.
                        currentPlayButton = btn;
                        btn.OnButtonClicked();
                    });
                }
            }
        }

        /// <summary>
        /// Returns null when data is not set. Otherwise it returns one bool per flag in
        /// voiceFlagList order, true when that bit of serif_flag is clear. This is the reverse of
        /// the image check in the album view. For example, if only the GET bit is set, entry 0 is
        /// false and the rest are true.
        /// </summary>
        List<bool> GetActiveVoiceList()
        {
            if (data == null)
            {
                return null;
            }
            var activeList = new List<bool>();

            foreach (var imageFlag in voiceFlagList)
            {
                var result = data.hotoke.serif_flag & (int)imageFlag;

                activeList.Add(result == 0);
            }

            return activeList;
        }
    }
}
