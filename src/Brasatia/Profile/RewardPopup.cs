/*
 * A CommonPopup that adds only a Text field for reward item wording, filled by whichever code
 * opens it.
 */
using Brasatia.Protocol.DataFormat.UserData;
using Brasatia.Common;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using CalbeTia.Object;

namespace Brasatia.Profile
{
    public class RewardPopup : CommonPopup
    {
        public Text itemText;

    }
}
