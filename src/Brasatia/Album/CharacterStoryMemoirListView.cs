/*
 * Story memoir list for one character; its return button plays the cancel sound, runs
 * ReturnAction, then hides the view.
 */
using CalbeTia;
using CalbeTia.Sound;
using CalbeTia.Manager;
using UnityEngine;
using Brasatia.Adv;

namespace Brasatia.Album
{
    public class CharacterStoryMemoirListView : ListViewBase<StoryMemoirListBox>
    {
        public GameObject advPrefab;
        public GameObject adv2Prefab;

        public void Initialize()
        {
            returnButton.onClick.AddListener(OnReturnButtonClicked);
        }

        public void Release()
        {

        }

        public override void OnReturnButtonClicked()
        {
            base.OnReturnButtonClicked();

            // The view is hidden after the base call, so ReturnAction has already run by this
            // point.
            gameObject.SetActive(false);

        }
    }
}
