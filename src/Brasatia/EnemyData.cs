/*
 * Declares a serializable enemy data type that has no members.
 */
using UnityEngine;

namespace Brasatia
{
    [System.Serializable]
    public class EnemyData
    {
    }
}
