/*
 * Picks the player's car and the active waypoint and path from saved PlayerPrefs values, and shows
 * water effects while the car moves. Start finds the effects, picks the car, hides all waypoints,
 * then selects the waypoint and path. Update keeps the effects and the waypoint in step with the
 * car's speed and the saved "NextStop" index. The path choice is made only once, in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraCodeScript : MonoBehaviour {
    public RCC_CarControllerV3[] cars;
    
    public RCC_CarControllerV3    car;
    public GameObject[] WaterEffect;

    
    [Header("WayPointobject")]
    public GameObject[] WayPoints;
    public GameObject Waypoint;
    [Header("WayPointScript")]
    public EditorPathScript[] pathtofollow_Group;
    public EditorPathScript pathtofollow;
    public PathFollowReturn[] pathtoret_Group;
    public PathFollowReturn pathtoret;

    private int nextstop;

    
    void Start () {
        WaterEffect = GameObject.FindGameObjectsWithTag("WaterEffect");

        for (int i = 0; i < cars.Length; i++)
            {
                // The saved "Player" index picks the car. With an empty cars array the loop
                // doesn't run and car keeps its inspector value.
                car = cars[PlayerPrefs.GetInt("Player")];
            }
       

        for (int i = 0; i <= WayPoints.Length-1; i++) 
        {
            WayPoints[i].SetActive(false);
            
        }
       
        SelectWayPoint();
 
        findScript();
    }
   
	// Update is called once per frame
	void Update () 
        
    {   
       
         // Waypoint selection runs every frame, so a change to "NextStop" shows up on the next
         // frame.
         Watereffect();
        SelectWayPoint();
    }

       public void Watereffect() {
        
        for(int a = 0; a < WaterEffect.Length; a++) {
            // Speed counts in both directions: -6 turns the effects on, 3 turns them off.
            if(car.speed > 5f || car.speed < -5f) {
                WaterEffect[a].SetActive( true);
            }
            else {
                 WaterEffect[a].SetActive(false);
            }
        }
    }

    
  
    public void SelectWayPoint(){
       nextstop = PlayerPrefs.GetInt("NextStop");

        for (int i = 0; i <= WayPoints.Length-1; i++) 
        {
            // Only the slot equal to "NextStop" stays active. If the index is out of range, every
            // waypoint is hidden and Waypoint keeps its old value.
            if(i != nextstop) {
               WayPoints[i].SetActive(false);
            }
            if(i == nextstop) {
            WayPoints[PlayerPrefs.GetInt("NextStop")].SetActive(true);
             Waypoint = WayPoints[PlayerPrefs.GetInt("NextStop")];
            }
        }
    }


    public void findScript() {
        for (int i = 0; i <= pathtofollow_Group.Length-1; i++) {
            pathtofollow_Group[i].enabled=false;
        // Each pass enables the "NextStop" entry again after disabling slot i, so only that entry
        // ends up enabled.
        pathtofollow_Group[PlayerPrefs.GetInt("NextStop")].enabled=true;
        pathtofollow = pathtofollow_Group[PlayerPrefs.GetInt("NextStop")];
        }
    
    }


    public static void Deleteallplayerpref() {
	  // This wipes every key, including "Player" and "NextStop", so any later read returns 0.
	  PlayerPrefs.DeleteAll();
	}

}
