/*
 * Draws editor gizmos for a list of waypoints: a small solid sphere and a radius-20 wire sphere at
 * each, green lines between neighbours, and a closing line from last to first.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaypointCreater : MonoBehaviour
{
    public List<Transform> waypoints = new List<Transform>();
    void OnDrawGizmos()
    {
        for (int i = 0; i < waypoints.Count; i++)
        {
            // Null entries are skipped, which also leaves out the lines to and from them.
            if (!waypoints[i]) continue;
            Gizmos.color = new Color(0, 1f, 1f, 0.3f);
            Gizmos.DrawSphere(waypoints[i].transform.position, 2);
            Gizmos.DrawWireSphere(waypoints[i].transform.position, 20);
            if (i < waypoints.Count - 1  && waypoints[i] && waypoints[i + 1] && waypoints.Count > 0)
            {
                Gizmos.color = Color.green;
                if (i < waypoints.Count - 1)
                {
                    Gizmos.DrawLine(waypoints[i].position, waypoints[i + 1].position);
                }
                if (i < waypoints.Count - 2)
                {
                    // Drawn only when the list has at least three entries, and again for every
                    // index that passes the check.
                    Gizmos.DrawLine(waypoints[waypoints.Count - 1].position, waypoints[0].position);
                }
            }
        }
    }

}
