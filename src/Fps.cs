/*
 * Shows a smoothed frame time and frame rate as black text across the top of the screen.
 */
using UnityEngine;

public class Fps : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Update()
    {
        // A moving average that moves 10% toward each new frame time. From 0, a 0.02 s frame gives
        // 0.002. Unscaled time keeps pausing or slow motion out of it.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }
    void OnGUI()
    {
        int w = Screen.width, h = Screen.height;
        GUIStyle style = new GUIStyle();
        Rect rect = new Rect(0, 0, w, h * 2 / 100);
        style.alignment = TextAnchor.UpperCenter;
        // Integer math: a 1080-pixel-high screen gives 21-point text.
        style.fontSize = h * 2 / 100;
        style.normal.textColor = new Color(0.0f, 0.0f, 0.0f, 1.0f);
        float mSec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", mSec, fps);
        GUI.Label(rect, text, style);
     } 
}
