/*
 * Shows exactly one of two images and flips between them. Unless isExternalOperation is set, Start
 * shows bImage and wires the button to flip; otherwise the caller drives Set and OnButton.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using CalbeTia;
using Brasatia;

public class switchAWithBButton : MonoBehaviour
{
	public Button switchButtonArea;
	public Image aImage;
	public Image bImage;
	public bool isExternalOperation = false;
    void Start()
    {
		if (!isExternalOperation)
		{
			Set(isExternalOperation);
			switchButtonArea.SetPlaySE(SeId.ID_00003_SELECT);
			switchButtonArea.onClick.AddListener(() => OnButton());
		}
    }

	public bool OnButton()
	{
		aImage.enabled = !aImage.enabled;
		// Set from the already flipped aImage, so exactly one image stays enabled.
		bImage.enabled = !aImage.enabled;
		return aImage.enabled;
	}

	public void Set(bool isA)
	{
		aImage.enabled = isA;
		bImage.enabled = !isA;
	}

	public bool IsA()
	{
		return aImage.enabled;
	}
}
