/*
 * Minimal contract for an object whose displayed text can be set and read.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Common.Util
{
    interface IBoard
    {
        void SetText(string str);

        string GetText();
    }
}
