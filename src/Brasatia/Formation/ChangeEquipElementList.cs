/*
 * Declares an empty MonoBehaviour with no fields or behaviour.
 */
using CalbeTia;
using CalbeTia.Manager;
using CalbeTia.MVC;
using UnityEngine;
using UnityEngine.UI;
using UniRx;


namespace Brasatia.Formation
{
	public class ChangeEquipElementList : MonoBehaviour
	{

	}

}
