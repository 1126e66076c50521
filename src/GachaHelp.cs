/*
 * Shows a help image in a popup that can hide itself. Start gives the close button the cancel
 * sound and wires it to OnClickClose. Both visible and OnClickClose only toggle this object's
 * active state.
 */
using Brasatia;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;

public class GachaHelp : MonoBehaviour
{
    [SerializeField]
    private Button _closeButton;
    [SerializeField]
    private Image _helpImage;

    public bool visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public void OnClickClose()
    {
        gameObject.SetActive(false);
    }

    public void SetHelpImage(Sprite sprite)
    {
        _helpImage.sprite = sprite;
    }

    private void Start()
    {
        _closeButton.SetPlaySE(SeId.ID_00002_CANCEL);
        _closeButton.onClick.AddListener(OnClickClose);
    }
}
