/*
 * Lets the home screen show or hide a menu button's badge object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia
{

	public class HomeMenuButton : MonoBehaviour
	{
		[SerializeField]
		private GameObject _badge;


		public bool visibleBadge
		{
			set
			{
				_badge.SetActive(value);
			}
		}
	}

}
