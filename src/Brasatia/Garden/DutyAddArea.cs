/*
 * Switches six duty columns between two looks: each column has an Empty image plus a pair of Add
 * and UnAssign images, and only one look is enabled at a time.
 */
using CalbeTia;
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Garden
{
    public class DutyAddArea : MonoBehaviour
    {
		public Image column1Empty;
		public Image column1Add;
		public Image column1UnAssign;
		public Image column2Empty;
		public Image column2Add;
		public Image column2UnAssign;
		public Image column3Empty;
		public Image column3Add;
		public Image column3UnAssign;
		public Image column4Empty;
		public Image column4Add;
		public Image column4UnAssign;
		public Image column5Empty;
		public Image column5Add;
		public Image column5UnAssign;
		public Image column6Empty;
		public Image column6Add;
		public Image column6UnAssign;
		
		/// <summary>
		/// When isWaiting is true every Add and UnAssign image is enabled and every Empty image
		/// disabled; false does the reverse. Only Image.enabled changes, so the GameObjects stay
		/// active.
		/// </summary>
		public void SwitchImage(bool isWaiting)
        {
			var isAssigned = !isWaiting;

			column1Empty.enabled = isAssigned; column1Add.enabled = isWaiting; column1UnAssign.enabled = isWaiting;
			column2Empty.enabled = isAssigned; column2Add.enabled = isWaiting; column2UnAssign.enabled = isWaiting;
			column3Empty.enabled = isAssigned; column3Add.enabled = isWaiting; column3UnAssign.enabled = isWaiting;
			column4Empty.enabled = isAssigned; column4Add.enabled = isWaiting; column4UnAssign.enabled = isWaiting;
			column5Empty.enabled = isAssigned; column5Add.enabled = isWaiting; column5UnAssign.enabled = isWaiting;
			column6Empty.enabled = isAssigned; column6Add.enabled = isWaiting; column6UnAssign.enabled = isWaiting;
        }
    }
}
