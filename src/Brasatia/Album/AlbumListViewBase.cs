/*
 * Holds the shared references of an album list view: icon holder, count text, return button and
 * sort buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using Brasatia.Common;

namespace Brasatia.Album
{
	public class AlbumListViewBase : MonoBehaviour 
	{
		public GameObject iconHolder = null;
		public Text numText = null;
		public Button returnButton = null;

		public SortButtonGroup sortButton;
	}
}
