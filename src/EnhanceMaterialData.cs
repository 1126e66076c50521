/*
 * Wraps an owned enhance-material record; with the default null constructor argument, data stays
 * unset until SetData supplies it.
 */
using CalbeTia.Object;
using Brasatia.Common.Master;
using Brasatia.Protocol.DataFormat.UserData;
using UnityEngine;

public class EnhanceMaterialData
{
    public EnhanceMaterialData(UserEnhanceMaterial value = null)
    {
        if (value != null)
        {
            SetData(value);
        }
    }
    
    public UserEnhanceMaterial data { get; private set; }
    public void SetData(UserEnhanceMaterial value)
    {
        data = value;
    }
}
