/*
 * A CommonPopup that adds only a WebGLNativeInputField reference for callers to read and fill.
 */
using Brasatia.Common;
using UnityEngine;

namespace Brasatia.Profile
{
    public class EditPlayerNamePopup : CommonPopup
    {
        public WebGLNativeInputField inputField;
    }
}
