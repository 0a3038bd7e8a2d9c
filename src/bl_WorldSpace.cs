/*
 * When the object is selected, draws a translucent box in the scene view the size of its
 * RectTransform, mapping sizeDelta x and y to box x and z at a height of 2.
 */
using UnityEngine;

public class bl_WorldSpace : MonoBehaviour {

    [Header("Use UI editor Tool for scale the wordSpace")]
    public Color GizmoColor = new Color(1, 1, 1, 0.75f);

    void OnDrawGizmosSelected()
    {
        RectTransform rect = GetComponent<RectTransform>();
        Vector3 size = rect.sizeDelta;
        Vector3 pos = rect.localPosition;

        Gizmos.color = GizmoColor;
        Gizmos.DrawCube(pos, new Vector3(size.x, 2f, size.y));
        Gizmos.DrawWireCube(pos, new Vector3(size.x, 2f, size.y));
    }
}
