using CalbeTia;
using UnityEngine;

namespace Brasatia.Partner
{
    public static class FaceExtension
    {
        /// <summary>
        /// Sets the Live2D model's "faceMode" to the face that the serif master gives this hotoke's
        /// voice; a voice with no serif row leaves the face as it is.
        /// </summary>
        public static void FaceChange(this GameObject character, VoiceId voiceId, int hotokeId)
        {
            var serif = MasterDataManager.Data.Serif.Find(each => each.hotoke_id == hotokeId && each.voice_id == (int)voiceId);
            if (serif == null)
            {
                return;
            }
            character.GetComponent<Animator>().SetInteger("faceMode", serif.face_id);
        }
    }
}
