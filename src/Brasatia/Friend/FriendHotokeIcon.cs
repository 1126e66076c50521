/*
 * Shows a hotoke's type, element and portrait on an icon slot. Load stores the data, reveals the
 * contents and loads each image from the data's master row. Clear forgets the data and hides the
 * contents.
 */
using System;
using Brasatia.Common;
using UnityEngine;
using UnityEngine.UI;


namespace Brasatia.Friend
{
	/// <summary>
	/// アイコン上の武者アイコン
	/// </summary>
	public class FriendHotokeIcon : MonoBehaviour
	{
		#region Variable (Unity UI Object)
		[SerializeField]
		public GameObject contens;
		
		[SerializeField]
        public HotokeIconImage hotokeImage;

		[SerializeField]
		public TypeSymbolImage typeImage;
		
		[SerializeField]
		public ElementSymbolImage elementImage;
		
		[SerializeField]
		public Image frameImage;
        #endregion
        
        public FriendHotokeData hotokeData { get; private set; }
		
        public void Load(FriendHotokeData data)
        {
			// Kept so callers can read back which hotoke the slot shows. It stays null after
			// Clear.
			this.hotokeData = data;

			this.contens.SetActive(true);

			this.typeImage.typeID = this.hotokeData.master.type;
            this.typeImage.Load();

            this.elementImage.Id = this.hotokeData.master.element;
            this.elementImage.Load();
			
			this.hotokeImage.hotokeID = data.hotokeId;
			this.hotokeImage.Load();
        }

        public void Clear()
        {
			this.hotokeData = null;
			
			this.contens.SetActive(false);
        }
    }
}
