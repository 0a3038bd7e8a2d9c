/*
 * Draws editor-only gizmos for a path made of this object's direct children, in child order. On
 * each gizmo redraw it rebuilds the paths list, joins each child to the one before it with a line,
 * and puts a sphere or cube on each child after the first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EditorPathScript : MonoBehaviour {
    public enum Design
    {
        Spare,
        Cube
    }
    public Design design;
    public Color raycolor = Color.white;

    private Transform[] TheArray;
    public List<Transform> paths = new List<Transform>();
    void OnDrawGizmos()
    {
        Gizmos.color = raycolor;
        // This returns this object's own Transform, so the loop below walks its direct children
        // only, not grandchildren.
        Transform CheckPoints = GetComponentInChildren<Transform>();
        // Clearing first keeps the list in step with added, removed or reordered children.
        paths.Clear();
        foreach(Transform path in CheckPoints)
        {
            if(path != this.transform)
            {
                paths.Add(path);
            }
        }

        for (int i = 0; i < paths.Count; i++)
        {
            Vector3 pos = paths[i].position;
            // Starting from the second point means the first child gets no marker.
            if (i > 0)
            {
                Vector3 pos1 = paths[i - 1].position;
                Gizmos.DrawLine(pos1, pos);
                if(design == Design.Spare)
                {
                    // A radius of 1, against a 1-unit cube for the other design.
                    Gizmos.DrawSphere(pos, 1);
                }
                else
                {
                    Gizmos.DrawCube(pos, Vector3.one);
                }
            }
        }
    }
}
