using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PageLayoutGroup : GridLayoutGroup
{
    // Use this for initialization
    void Start()
    {
        // Each cell takes the full screen size, read once in Start, so later resolution changes
        // are not picked up.
        m_CellSize = new Vector2(Screen.width, Screen.height);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
