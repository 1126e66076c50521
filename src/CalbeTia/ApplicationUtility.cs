/*
 * Returns the system language, network reachability and local time through static properties. Each
 * property yields its matching debug field when that field is non-null and the live Unity or
 * system value otherwise, so any of the three can be faked.
 */
using System;
using UnityEngine;

namespace CalbeTia
{
    public class ApplicationUtility
    {
        public static SystemLanguage? debugLanguage = null;
        public static SystemLanguage systemLanguage
        {
            get
            {
                return debugLanguage ?? Application.systemLanguage;
            }
        }
        public static NetworkReachability? debugNetwork = null;
        public static NetworkReachability internetReachability
        {
            get
            {
                return debugNetwork ?? Application.internetReachability;
            }
        }
        /// <summary>
        /// While this is set, the DateTime property returns this exact value on every read, so time
        /// stays fixed instead of advancing.
        /// </summary>
        public static DateTime? debugDateTime = null;
        public static DateTime DateTime
        {
            get
            {
                return debugDateTime ?? DateTime.Now;
            }
        }
    }
}
