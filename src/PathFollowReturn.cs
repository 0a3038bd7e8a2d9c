using UnityEngine;

/// <summary>
/// Walks a passenger backwards along a path, from the last waypoint toward index 0.
/// </summary>
public class PathFollowReturn : MonoBehaviour
{
    public enum Mode { Random , Line }
    public Mode mode;
    public EditorPathScript pathtofollow;
    public float speed = 5.0f; // cars speed
    public float rotationspeed = 1.0f; // speed of turning,s
    private int currentwaypointid;
    public float reachdistance = 0.01f;

    private Vector3 last_position; // last position
    private Vector3 current_position; // currept position

    public bool walk = true;


    void Start()
    {
        pathtofollow = FindObjectOfType<ExtraCodeScript>().pathtofollow;
        // Replaces any inspector value with the current stop's path and starts at its last
        // waypoint.
        currentwaypointid = pathtofollow.paths.Count - 1;
        transform.position = pathtofollow.paths[currentwaypointid].transform.position;
        transform.rotation = pathtofollow.paths[currentwaypointid].transform.rotation;
    }

    // Update is called once per frame
    void Update()
    {
        if (walk)
        {
            float distance = Vector3.Distance(pathtofollow.paths[currentwaypointid].position, transform.position);
            // Movement is always along the current facing; Slerp steers toward the target at
            // rotationspeed.
            transform.Translate(0, 0, speed * Time.deltaTime);
            var rotation = Quaternion.LookRotation(pathtofollow.paths[currentwaypointid].position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rotation, (Time.deltaTime * rotationspeed));
            if (distance <= reachdistance)
            {
                if (mode == Mode.Random)
                {
                    // Random mode never sets walk to false.
                    currentwaypointid = Random.Range(0, pathtofollow.paths.Count);
                }
                else if (mode == Mode.Line)
                {
                    currentwaypointid--;
                    // Walking stops once waypoint 0 has been reached.
                    if (currentwaypointid < 0)
                    {
                       
                        walk = false;

                    }
                }
            }
        }
    }
}
