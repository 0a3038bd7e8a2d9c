using UnityEngine;

public static class bl_MiniMapUtils
{
    /// <summary>
    /// Convert viewPoint to the correct minimap screen space
    /// Use this when you need calculate a custom position, for example,
    /// when you use DynamicItemRT with scroll system
    /// </summary>
    public static Vector3 CalculateMiniMapPosition(Vector3 viewPoint, RectTransform maxAnchor)
    {
        // Maps a 0..1 viewport point to coordinates centred on maxAnchor. With width 200, x = 0.75
        // gives 150 - 100 = 50.
        viewPoint = new Vector2((viewPoint.x * maxAnchor.sizeDelta.x) - maxAnchor.sizeDelta.x * 0.5f,
            (viewPoint.y * maxAnchor.sizeDelta.y) - maxAnchor.sizeDelta.y * 0.5f);
        return viewPoint;
    }

    /// <summary>
    /// Get reference to the MiniMap
    /// </summary>
    public static bl_MiniMap GetMiniMap(int id = 0)
    {
        // The id indexes whatever FindObjectsOfType returns, and an id at or past the number of
        // minimaps throws.
        var maps = Object.FindObjectsOfType<bl_MiniMap>();
        return maps[id];
    }
}
