/*
 * Story list view for one event that holds the two ADV prefabs picked by scene type; pressing
 * return runs the base handler and then hides this view.
 */
namespace Brasatia.Album
{
    using UnityEngine;
    using UnityEngine.Events;

    public class EventStoryMemoirView : ListViewBase<StoryMemoirListBox>
    {
        public UnityEngine.GameObject advPrefab;
        public UnityEngine.GameObject adv2Prefab;

        public void Initialize()
        {
            this.returnButton.onClick.AddListener(new UnityAction(this.OnReturnButtonClicked));
        }

        public void Release()
        {
        }

        public override void OnReturnButtonClicked()
        {
            base.OnReturnButtonClicked();
            base.gameObject.SetActive(false);
        }
    }
}
