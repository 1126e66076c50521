// Stand-in for the native web view plugin's WebViewObject (global namespace), written for this project:
// the members the game calls. It loads and shows nothing; it keeps what it is told (URL, visibility,
// margins, headers), logs each load, and never calls the callbacks it is given (no page ever loads).
using System;
using System.Collections.Generic;
using UnityEngine;

public class WebViewObject : MonoBehaviour
{
    bool initialized;

    public string Url { get; private set; }
    public bool Visible { get; private set; }
    public int[] Margins { get; private set; } = new int[4];
    public Dictionary<string, string> CustomHeaders { get; } = new Dictionary<string, string>();

    public void Init(Action<string> cb, bool transparent, string ua, Action<string> err,
        Func<string, bool> shouldOverrideUrlLoading, Action<string> ld, bool enableWKWebView, Action<string> started)
    {
        initialized = true;
    }

    public void LoadURL(string url)
    {
        if (!initialized) return;
        Url = url;
        Debug.Log("WebViewObject (stand-in): LoadURL " + url);
    }

    public void SetVisibility(bool v)
    {
        Visible = v;
    }

    public void SetMargins(int left, int top, int right, int bottom)
    {
        Margins = new[] { left, top, right, bottom };
    }

    public void AddCustomHeader(string headerKey, string headerValue)
    {
        CustomHeaders[headerKey] = headerValue;
    }
}
