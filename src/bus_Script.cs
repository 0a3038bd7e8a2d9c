/*
 * Runs a level's bus route. It reads the level's comma-separated list of stop indices, keeps only
 * the current target stop active, and advances along the list as passengers are picked up and
 * dropped off. The current stop is stored in PlayerPrefs under NextStop. Each stop's tags switch
 * between the Down and Up sets, so a stop is first a drop-off point and then the pickup point for
 * the next leg.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.Characters.ThirdPerson;
using UnityEngine.SceneManagement;

public class bus_Script : MonoBehaviour
{
    public PlayerUpDown player_up_down;
    public BusPositionAtBusStop buspos;
    public int gotoforstop;
    public RCC_CarControllerV3 car_controller;
    public Score_Time score_time;

    [Header("busStops")]
    public GameObject[] BusStops;
    public bl_MiniMapItem[] allicon;
    public GameObject busstop;
    public bool readytoin;
    public bool readytoout;
    public bool changeStop;

    int LevelNumber;

    public string[] paths;
    public List<int> templist = new List<int>();

    public static bool win = false;

    [Header("GameComplate")]
    public GameObject nextbtn;

    void Awake()
    {
        Assignbusstop();
    }
    void Start()
    {
        LevelNumber = PlayerPrefs.GetInt("Level");

        player_up_down = FindObjectOfType<PlayerUpDown>();

        readytoin = false;
        readytoout = false;
        changeStop = false;
        win = false;

        PathSelectionForLevel();
    }
    void PathSelectionForLevel()
    {
        // Example: an entry "3,0,5" gives the route 3, 0, 5; a non-numeric entry makes int.Parse
        // throw.
        List<int> myList = paths[LevelNumber].Split(',').Select(int.Parse).ToList();

        for (int i = 0; i < myList.Count; i++)
        {
            templist.Add(myList[i]);
        }

        // IndexOf of the first element returns 0, so NextStop becomes the first listed stop.
        int current_num = templist[0];
        int index = templist.IndexOf(current_num);
        PlayerPrefs.SetInt("NextStop", templist[index]);
        Assignbusstop();
    }
    public void Select_Next_stop()
    {
        int lastStop = gotoforstop;
        int index = templist.IndexOf(lastStop);
        PlayerPrefs.SetInt("LastStop", lastStop);
        // With route 3, 0, 5 and current stop 0, NextStop becomes 5. Busin calls this only when
        // the current stop is not the last entry, so index + 1 stays in range.
        PlayerPrefs.SetInt("NextStop", templist[index + 1]);
        Assignbusstop();

        buspos.down1 = false;
        buspos.down2 = false;
        buspos.up1 = false;
        buspos.up2 = false;


    }
    public void Assignbusstop()
    {
        // NextStop indexes BusStops directly, so each route entry must be a valid index into that
        // array; every other stop is deactivated and hidden on the minimap.
        gotoforstop = PlayerPrefs.GetInt("NextStop");
        for (int i = 0; i < BusStops.Length; i++)
        {
            if (i == gotoforstop)
            {
                BusStops[gotoforstop].SetActive(true);
                busstop = BusStops[gotoforstop];
                BusStops[gotoforstop].GetComponent<bl_MiniMapItem>().ShowItem();

            }
            else
            {
                BusStops[i].SetActive(false);
                BusStops[i].GetComponent<bl_MiniMapItem>().HideItem();

            }
        }
    }
    public void Busin()
    {
        // Pickup needs the bus almost stopped and the current stop not being the last entry. This
        // class never sets changeStop to true, only clears it.
        if (car_controller.speed < 0.1f && templist.IndexOf(PlayerPrefs.GetInt("NextStop")) != templist.Count - 1)
        {
            readytoin = true;
            readytoout = false;
            if (changeStop == true)
            {
                Select_Next_stop();
                StartCoroutine(tagdown());
                score_time.call_timer_fn = true;
                changeStop = false;
            }
        }
    }

    public void BusOut()
    {
        if (car_controller.speed < 0.1f)
        {
            score_time.timer = false;
            readytoout = true;
            readytoin = false;
            StartCoroutine(tagup());
            StartCoroutine(player_up_down.drop_passangers());

            // A drop-off at the last route entry schedules PWin one second later; otherwise new
            // passengers are spawned.
            if (templist.IndexOf(PlayerPrefs.GetInt("NextStop")) == templist.Count - 1)
            {
                Invoke("PWin", 1f);

                if (PlayerPrefs.GetInt("Level") == 14)
                {
                    nextbtn.SetActive(false);
                }
            }
            else
                StartCoroutine(player_up_down.birth_new_passenger());
        }
    }
    public void PWin()
    {
        win = true;
    }
    public void OutTrigger()
    {
        readytoin = false;
    }

    //Tag change
    IEnumerator tagdown()
    {
        // By now Select_Next_stop has already reassigned busstop, so the new stop is retagged.
        // Children 2 and 3 carry the marker tags that BusPositionAtBusStop checks.
        yield return new WaitForSeconds(0.5f);
        busstop.tag = "Down";
        busstop.transform.GetChild(2).tag = "Down1";
        busstop.transform.GetChild(3).tag = "Down2";
    }
    IEnumerator tagup()
    {
        yield return new WaitForSeconds(0.5f);
        busstop.tag = "Up";
        busstop.transform.GetChild(2).tag = "Up1";
        busstop.transform.GetChild(3).tag = "Up2";
    }
}
