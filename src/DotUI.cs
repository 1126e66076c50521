/*
 * Holds a data object and, once SetData is given a callback, passes that object to the callback
 * whenever the attached Toggle changes value.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Event = System.Action<object>;

public sealed class DotUI : MonoBehaviour
{
    private object _data;
    private Event  _callback = _ => { };

    private Toggle _toggle;

    public void SetData(object data)
    {
        _data = data;
    }
    public void SetData(object data, Event callback)
    {
        _data       = data;
        _callback  += callback;

        _toggle = GetComponent<Toggle>();
        _toggle.onValueChanged.AddListener(OnvalueChanged);
    }


    private void OnvalueChanged(bool val)
    {
        _callback.Invoke(_data);
    }

    public bool active
    {
        set
        {
            // _toggle is only fetched by the two-argument SetData, so active needs that call
            // first. Setting isOn to a new value also raises onValueChanged and so runs the
            // callback.
            _toggle.isOn = value;
        }
    }

}
