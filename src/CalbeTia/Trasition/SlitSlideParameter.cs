/*
 * Enumerations for a slit slide transition's fade style and horizontal direction.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace CalbeTia.Trasition
{
    public enum SlitFadeType
    {
        Transparent,
        Opaque,
        Fade,
    }

    public enum SlitDirection
    {
        Right,
        Left,
    }
}
