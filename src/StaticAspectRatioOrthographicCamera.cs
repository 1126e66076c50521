/*
 * Keeps an orthographic camera's view at least as large as its 16:9 size and sets its viewport
 * rectangle. It recomputes only when the screen size changes. Awake takes the camera's current
 * size as the base, and overrideSize replaces the base whenever it is 0.001 or more.
 */
using UnityEngine;
using CalbeTia;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class StaticAspectRatioOrthographicCamera : MonoBehaviour
{

    private Camera target;
    private float defaultSize = 2.88f;
    private float defaultAspect = 16 / 9f;

    private float cachedWidth = 0;
    private float cachedHeight = 0;

    public float overrideSize = 0;

    private float ValidSize { get { return overrideSize < 0.001f ? defaultSize : overrideSize; } }

    void Awake()
    {
        this.target = this.GetComponent<Camera>();
        defaultSize = target.orthographicSize;
    }

    void OnDisable()
    {
        // Puts the base size back so the next Awake reads the inspector value, and clears the
        // cache so Update applies the size again when re-enabled.
        target.orthographicSize = defaultSize;
        cachedWidth = 0;
        cachedHeight = 0;
    }

    void Update()
    {
        if (cachedWidth != Screen.width || cachedHeight != Screen.height)
        {
            var aspect = (float)Screen.width / (float)Screen.height;
            // Example: a base of 2.88 on a 4:3 screen gives 2.88 / 1.333 * 1.778 = 3.84, so the
            // larger size is used. On screens wider than 16:9 the result falls below the base, and
            // the base is kept.
            var size = ValidSize / aspect * defaultAspect;

            target.orthographicSize = ValidSize > size ? ValidSize : size;

            // Listed devices take their viewport from SafeAreaData, and any other device uses the
            // full screen.
            SafeAreaData.DeviceId deviceId = SafeAreaData.GetDeviceId();

            if(deviceId == SafeAreaData.DeviceId.Other)
            {
               target.rect = new Rect(0, 0, 1, 1);
            }
            else
            {
                target.rect = SafeAreaData.SimulatableDeviceList[deviceId].viewPort;
            }
        }
        cachedWidth = Screen.width;
        cachedHeight = Screen.height;
    }
}
