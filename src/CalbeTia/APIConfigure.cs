/*
 * Maps API entity types to their APIDefine; GetAPI throws KeyNotFoundException for any type not
 * registered in configures.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace CalbeTia
{
    public static class APIConfigure
    {
        public static APIDefine GetAPI<T>() where T : APIEntityBase<T>
        {
            return configures[typeof(T)];
        }

        private static Dictionary<Type, APIDefine> configures = new Dictionary<Type, APIDefine>();
    }
}
