/*
 * Holds a LindenView reference; Initialize returns a lazily run sequence whose single null yield
 * does no work.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using CalbeTia.MVC;

namespace Brasatia.Garden
{
	public class LindenController : MonoBehaviour
	{
		public LindenView lindenView;

		public System.Collections.IEnumerable Initialize()
		{

			yield return null;

		}

	}

}
