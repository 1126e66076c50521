/*
 * Serializable payload for the "/mandala/opensquare" reply, carrying a MandalaStatus, a
 * UserHotoke, a list of UserEnhanceMaterial entries and a scenes int array.
 */
using System;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.MandalaData;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.Mandala.Opensquare
{
    [Serializable]
    public class ResponseMandalaOpensquare
    {
        public MandalaStatus mandala;
        public UserHotoke hotoke;
        public List<UserEnhanceMaterial> materials;
        public int[] scenes;
    }
}
