/*
 * Manages passengers at the bus stops for the selected bus. It spawns 2 or 3 passengers at the
 * waypoint of the bus's current stop and keeps them in beachpassanger. Once all of them are hidden
 * after boarding, it tells the bus to change stop, and later it reactivates them one by one when
 * the bus is ready to let them out. birth_new_passenger spawns a fresh batch after a short delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerUpDown : MonoBehaviour
{
    public Score_Time scoretime;
    public ExtraCodeScript extra_code;
    public bus_Script[] buses_script;
    public string passangertag;

    public bus_Script bus;
   
    private bool changestop = true;
    [Header("All passanger")]
    public GameObject[] allPassengerPrefab;
    [Header("beachPassanger")]
    public List<GameObject> beachpassanger;
    private List<int> uniquenumber = new List<int>();
    private GameObject passanger;
    public bool callinspassanger ;

    private int totalno_of_passanger;
    private int randomindex ;
    private int oldtemp;

    void Start()
    {
        // Marks that the game has run, which stops Home_Script's Awake from forcing sound back on.
        PlayerPrefs.SetInt("defaultsound", 1);

        for (int i = 0; i < buses_script.Length; i++)
        {
            // The saved Player index selects the bus, and Score_Time gets the same one.
            bus = buses_script[PlayerPrefs.GetInt("Player")];
            scoretime.bus = buses_script[PlayerPrefs.GetInt("Player")];
        }

        InsNewPassanger();
    }

    void Update()
    {
        remove_null_element();
        // changestop limits this to one signal per batch; drop_passangers re-arms it.
        if (changestop && allinActive())
        {
            bus.changeStop = true;
            changestop = false;
            
        }
    }

    public IEnumerator drop_passangers()
    {
        // Each passenger is reactivated only if the bus is still readytoout at its turn, with 0.1
        // seconds between turns; reactivation lets Passanger start its return walk.
        for (int i = 0; i < beachpassanger.Count; i++)
        {
            if (bus.readytoout)
            {
                extra_code.findScript();
                if (beachpassanger[i] != null)
                {
                    beachpassanger[i].SetActive(true);
                }
                changestop = true;

            }
            yield return new WaitForSeconds(0.1f);
           
        }
        
    }




    /// <summary>
    /// Null or inactive entries both count as gone, and an empty list returns true.
    /// </summary>
    public bool allinActive()
    {
        for (int i = 0; i < beachpassanger.Count; i++)
        {
            if (beachpassanger[i] != null)
            {
                if (beachpassanger[i].gameObject.activeInHierarchy) return false;
            }
        }
        return true;
    }
    void InsNewPassanger()
    {
        List<GameObject> randomprefab = new List<GameObject>();
        foreach (GameObject x in allPassengerPrefab)
        {
            randomprefab.Add(x);

        }
        // Integer Range excludes the maximum, so 2 or 3 passengers are spawned.
        totalno_of_passanger = Random.Range(2, 4);
        for (int i = 0; i < totalno_of_passanger; i++)
        {
            randomindex = Random.Range(0, randomprefab.Count);
      passanger= Instantiate(randomprefab[randomindex], extra_code.WayPoints[bus.gotoforstop].transform.position, extra_code.WayPoints[bus.gotoforstop].transform.rotation);
            // Removing the used prefab keeps one batch from repeating a passenger type.
            randomprefab.RemoveAt(randomindex);
            beachpassanger.Add(passanger);
            passanger.GetComponent<PathFollowToScriptEditor>().pathtofollow = extra_code.WayPoints[bus.gotoforstop].GetComponent<EditorPathScript>();
        }
        
    }
    public IEnumerator birth_new_passenger()
    {
        callinspassanger = true;
        yield return new WaitForSeconds(0.5f);
        // Clearing callinspassanger during the 0.5 second wait cancels this spawn.
        if (callinspassanger)
        {
            InsNewPassanger();
            callinspassanger = false;
        }
    }
    void remove_null_element()
    {
        if(beachpassanger.Count > 0)
        {
            for(int i = 0; i < beachpassanger.Count; i++)
            {
                if (beachpassanger[i] == null)
                {
                    beachpassanger.RemoveAt(i);
                }
            }
        }
    }
}
