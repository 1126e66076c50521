/*
 * Get-party reply: a list of UserParty, the same type ResponseUserData.parties uses.
 */
using System;
using System.Collections.Generic;
using Brasatia.Protocol.DataFormat.UserData;

namespace Brasatia.Protocol.Party.GetParty
{
    [Serializable]
    public partial class ResponsePartyGetparty
    {
		public List<UserParty> parties;
    }
}
