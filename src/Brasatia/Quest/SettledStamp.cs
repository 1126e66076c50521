/*
 * Plays the stamp sound effect whenever PlaySE is invoked.
 */
using CalbeTia;
using Brasatia.Common;
using UnityEngine;

namespace Brasatia.Quest
{
	public class SettledStamp : MonoBehaviour
	{
		public void PlaySE()
		{
			SoundConfigure.Play(SeId.ID_00004_STAMP, null);
		}
	}
}
