/*
 * An empty class with only a parameterless constructor that does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Brasatia.Option
{
    public class LINEAuthController
    {
        public LINEAuthController()
        {
        }
    }
}
