/*
 * Abstract MonoBehaviour without behaviour, holding only the inspector references that list
 * screens of HotokeIcon cells share, such as a reusable icon list.
 */
using Brasatia.Protocol.DataFormat.UserData;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia;

namespace Brasatia.Common
{
	public abstract class HotokeListViewBase : MonoBehaviour
	{
		public List<HotokeIcon> hotokeIconBuffer = new List<HotokeIcon>();

		public HotokeIcon hotokeIconPref;

		public GameObject hotokeIconHolder;

		public Text hotokeNumText;

		public Button returnButton;

		public SortButtonGroup sortButton;
	}
}
