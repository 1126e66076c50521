/*
 * Banner window that closes on its button. When the skip toggle is on, it first reports its NewsID
 * through SkipEvent so the caller can remember the skip, and its destruction lets the waiting news
 * loop continue.
 */
using UnityEngine;
using UnityEngine.UI;


public class HomeNewsView : MonoBehaviour
{
    [SerializeField] public Button CloseButton;
    [SerializeField] public Toggle SkipButton;
    [SerializeField] public Image NewsSprite;
    
    public int NewsID;
    private bool isSkip = false;

    public EventDelegate SkipEvent;

    void Start()
    {
        CloseButton.onClick.AddListener(OnCloseNews);
    }

    void OnCloseNews()
    {
        if (SkipButton.isOn)
        {
            SkipEvent(NewsID);
        }
        Destroy(gameObject);
    }
}
