/*
 * Shows fixed confirmation messages for the outcomes of purification. Dialogs that pass Hide
 * destroy the GameObject given to the constructor once confirmed, while the dialogs for no item
 * owned and no item chosen leave it in place.
 */
using CalbeTia;
using UnityEngine;
namespace Brasatia.Formation
{
    public class ShowPurifyDialog
    {
	    private GameObject gameObject;

	    public ShowPurifyDialog(GameObject gameObject)
	    {
		    this.gameObject = gameObject;
	    }
	    
	    public void ShowPurifyComplete()
	    {
		    CommonDialog.ShowConfirmDialog("浄化しました。", Hide);
	    }

	    public void ShowNotHavePurifyItemDialog()
	    {
            CommonDialog.ShowConfirmDialog("浄化アイテムを所持していません。", null);
		}
		

	    public  void ShowNotSelectPurifyItemDialog()
	    {
            CommonDialog.ShowConfirmDialog("浄化アイテムが選択されていません。",null);
	    }
	    
	    public void ShowPollutionMaxDialog()
	    {
            CommonDialog.ShowConfirmDialog("時間による自然回復で全快しています。",Hide);
        }
	    
	    public void ShowNotSelectHotokeDialog()
	    {
            CommonDialog.ShowConfirmDialog("対象の仏が選択されていません。", Hide);
        }
	    
	    public void Hide()
	    {
		    // A destroyed Unity object compares equal to null, so calling Hide again does not try
		    // to destroy it twice.
		    if (gameObject != null)
		    {
				GameObject.Destroy(gameObject);
		    }
	    }
	    public void ShowErrorDialog(int status)
	    {
            // The status code is added after a line break in the message.
            CommonDialog.ShowConfirmDialog("エラーが発生しました。\nSTATUS="+ status, Hide);
        }
    }
}
