/*
 * Plays the stamp sound effect through SoundConfigure whenever PlaySE is called.
 */
using CalbeTia;
using UnityEngine;
namespace Brasatia.Bonus
{
    public class PlayStampSE : MonoBehaviour
    {
        public void PlaySE()
        {
            SoundConfigure.Play(SeId.ID_00004_STAMP, null);
        }
    }
}
