// Stand-in for the WebGL native input field plugin, written for this project: the members the game calls.
// On WebGL the plugin opens a browser text box; everywhere else it is a plain InputField, which is all
// this stand-in is. The class is global: six of the seven files that use it do not import the plugin's
// namespace UnityWebGLNativeInputField, which two files import; that namespace holds a placeholder only.

public class WebGLNativeInputField : UnityEngine.UI.InputField
{
}

namespace UnityWebGLNativeInputField
{
    // A namespace exists only if a type is declared in it.
    internal static class NamespacePlaceholder { }
}
