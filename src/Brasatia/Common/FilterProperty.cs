/*
 * A serializable pair of an integer property type and a filter name.
 */
using System;
using UnityEngine;

namespace Brasatia.Common
{
    [Serializable]
    public class FilterProperty
    {
        public int propertyType;
        public string filterName;
    }
}
