/*
 * Runs the countdown for the trip between two stops. set_time is polled while call_timer_fn is
 * set; it picks a time limit from the distance between the LastStop and NextStop bus stops and
 * starts the timer. UpdateTimer then counts down, shows minutes and seconds, and ends the game
 * below zero.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Score_Time : MonoBehaviour
{
    public PlayerUpDown playerupdown_script;
    public bus_Script bus;
    public LevelUi  level_ui;
    [Header("Timer")]
    public bool timer ;
    public bool call_timer_fn;
    public Text time_text;
    public float totalTime;
    private int laststop;
    private int nextstop;
    public float distance;
    public GameObject TimerObj;
    void Start()
    {
        timer = false;
        call_timer_fn = false;
        TimerObj.SetActive(false);
    }

    void Update()
    {
        if (call_timer_fn)
        {
            set_time();
        }
        if (timer)
        {
            TimerObj.SetActive(true);
            UpdateTimer();
        }
    }
    private void UpdateTimer()
    {
        totalTime -= Time.deltaTime;
        string minutes = Mathf.Floor(totalTime / 60).ToString("00");
        // For 75.4 seconds left this shows 01:15.
        string seconds = Mathf.Floor(totalTime % 60).ToString("00");

        time_text.text= minutes + ":" + seconds;
        if(totalTime<0)
        {
            level_ui.gameOver();
        }
    }


    public void set_time()
    {
        laststop = PlayerPrefs.GetInt("LastStop");
        nextstop = PlayerPrefs.GetInt("NextStop");
        distance = Vector3.Distance(bus.BusStops[laststop].transform.position, bus.BusStops[nextstop].transform.position);
        // A distance outside all three bands leaves call_timer_fn set, so the check repeats next
        // frame; integer Range excludes the maximum, so the 450–600 band gives 43 to 47 seconds.
        if (distance < 600 && distance > 450)
        {
            totalTime = Random.Range(43, 48);
            timer = true;
            call_timer_fn = false;
        }
        else if (distance < 1000 && distance > 800)
        {
            totalTime= Random.Range(50, 50);
            timer = true;
            call_timer_fn = false;
        } 
        else if (distance < 1350 && distance > 1250)
        {
            totalTime = Random.Range(60, 65);
            timer = true;
            call_timer_fn = false;
        }
    }

   
   
}
