/*
 * Walks an object along the waypoints of an EditorPathScript by moving it forward and turning it
 * toward the current waypoint, advancing when within reachdistance. In Line mode it stops after
 * the last waypoint by clearing walk, which Passanger reads to decide when to board.
 */
using UnityEngine;

public class PathFollowToScriptEditor : MonoBehaviour
{
    public enum Mode { Random, Line }
    public Mode mode;
    public ExtraCodeScript extra_Code_Script;
    public EditorPathScript pathtofollow;
    public float speed = 5.0f; // cars speed
    public float rotationspeed = 1.0f; // speed of turning,s
    public int currentwaypointid;
    public float reachdistance = 0.01f;

    private Vector3 last_position; // last position
    private Vector3 current_position; // currept position


    public bool walk = true;
    void Start()
    {
       
        findScript();
    }

    // Update is called once per frame
    void Update()
    {
        if (walk)
        {
            // Distance is measured before this frame's move, so an arrival is noticed one frame
            // late.
            float distance = Vector3.Distance(pathtofollow.paths[currentwaypointid].position, transform.position);
            transform.Translate(0, 0, speed * Time.deltaTime);
            var rotation = Quaternion.LookRotation(pathtofollow.paths[currentwaypointid].position - transform.position);
            // The object always moves along its own forward axis, so the path is followed only
            // through this gradual turn toward the waypoint.
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, (Time.deltaTime * rotationspeed));
            if (distance <= reachdistance)
            {
                if (mode == Mode.Random)
                {
                    // Integer Range excludes the maximum, so any valid index, including the
                    // current one, may be picked.
                    currentwaypointid = Random.Range(0, pathtofollow.paths.Count);
                }
                else if (mode == Mode.Line)
                {
                    currentwaypointid++;
                    if (currentwaypointid == pathtofollow.paths.Count)
                    {
                       
                        walk = false;

                        findScript();
                    }
                }
            }
        }
    }

    void findScript()
    {
        extra_Code_Script = FindObjectOfType<ExtraCodeScript>();
    }
}
