/*
 * Scales a canvas uniformly so that its rect size, divided by the physical screen size in
 * millimetres, stays within per-axis bounds. It runs once, in Start. Shrinking to the max bounds
 * takes priority over growing to the min bounds. The empty attribute class takes a type and holds
 * no state.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public sealed class MonoPInvokeCallbackAttribute : Attribute
{
	public MonoPInvokeCallbackAttribute(Type type)
	{
	}
}


public class CanvasScalerLimits : MonoBehaviour
{
    public float minSizeX = 0.5f;
    public float maxSizeX = 0.8f;
    public float minSizeY = 0.2f;
    public float maxSizeY = 0.8f;


    void Start()
    {
        updateLimits();
    }

    void updateLimits()
    {
        // Screen.dpi reports 0 when it is unknown, so 96 is used to avoid dividing by zero.
        float dpi = Screen.dpi == 0 ? 96 : Screen.dpi;
        // Example: width 1080 at 400 dpi gives 1080 / 400 * 25.4 = 68.58 mm.
        float screenSizeInMMX = Screen.width / dpi * 25.4f;
        float screenSizeInMMY = Screen.height / dpi * 25.4f;
        RectTransform canvasRT = GetComponent<RectTransform>();
        float actualSizeX = canvasRT.rect.width / screenSizeInMMX;
        float actualSizeY = canvasRT.rect.height / screenSizeInMMY;

        float actScale = 1.0f;

        if (actualSizeX > maxSizeX)
        {
            actScale = maxSizeX / actualSizeX;
        }

        // When both axes exceed their max, the smaller ratio wins, so both end up within bounds.
        if (actualSizeY > maxSizeY)
        {
            float ratio = maxSizeY / actualSizeY;
            actScale = actScale < ratio ? actScale : ratio;
        }

        // Growing is considered only when no shrink was applied. The larger ratio wins, so each
        // axis reaches at least its min. Example: actualSizeX 0.25 gives 0.5 / 0.25 = 2.
        if (actScale == 1.0f)
        {
            if (actualSizeX < minSizeX)
            {
                actScale = minSizeX / actualSizeX;
            }

            if (actualSizeY < minSizeY)
            {
                float ratio = minSizeY / actualSizeY;
                actScale = actScale < ratio ? ratio : actScale;
            }
        }

        canvasRT.localScale = new Vector3(actScale, actScale, actScale);
    }
}
