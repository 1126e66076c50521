/*
 * Unity PropertyAttribute that stores the string names given where it is applied.
 */
namespace Brasatia.Common
{
    using UnityEngine;
    public class NamedArrayAttribute : PropertyAttribute
    {
        public readonly string[] names;
        public NamedArrayAttribute(params string[] names) { this.names = names; }
    }
}
