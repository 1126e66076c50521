/*
 * Selectable symbol entry used by the party name popup. SetSymbolID stores the ID and loads the
 * "symbol_" sprite from the formation bundle asynchronously, first stopping any load still running
 * for an earlier ID. CircleCheck marks the entry as selected by hiding its toggle image and
 * disabling its button.
 */
using System.Collections;
using CalbeTia;
using CalbeTia.Manager;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 編成シンボルに使用する情報.
/// </summary>
public class PartySymbol : MonoBehaviour
{
    public Button checkCircle;
    public Image toggleImage;
    public Image symbolImage;

    public int SymbolID { get; private set; }

    private IEnumerator symbolLoad;

    public void SetSymbolID(int symbolID)
    {
        SymbolID = symbolID;

        if (symbolLoad != null)
        {
            StopCoroutine(symbolLoad);
            symbolLoad = null;
        }

        symbolLoad = AssetBundleManager.LoadAssetAsync<Sprite>(AssetbundleID.FORMATION, "symbol_" + symbolID, SymbolLoadComplete);
        StartCoroutine(symbolLoad);
    }

    public void CircleCheck(bool active)
    {
        checkCircle.interactable = !active;
        toggleImage.enabled = !active;
    }

    private void SymbolLoadComplete(Sprite sprite)
    {
        symbolImage.sprite = sprite;
    }
}
