/*
 * Wires the popup's yes and no buttons to the caller's callbacks; each SetDialog call adds another
 * listener pair.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NoPaymentPopup : MonoBehaviour
{
    [SerializeField]
    Button yesButton;
    [SerializeField]
    Button noButton;

    public void SetDialog(Action onYes, Action onNo)
    {
        yesButton.onClick.AddListener(() =>
        {
            onYes();
        });

        noButton.onClick.AddListener(() =>
        {
            onNo();
        });
    }
}
