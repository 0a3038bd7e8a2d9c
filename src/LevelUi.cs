/*
 * Runs the in-level overlay: pause, driving-mode, game-over and level-complete panels, restart,
 * next mission and return home. Update polls the static bus_Script.win flag, and LevelComplate
 * stops the Score_Time timer and adds the remaining time plus a fixed bonus to the saved score.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelUi : MonoBehaviour
{
    public PlayerUpDown playerupdown_script;
    public bus_Script bus_script;
    public Score_Time score_time;
    public GameObject DrivingModePanel;
    public GameObject GameOverpanel;
    public GameObject levelComplatePanel;
    public GameObject paushedPanel;
    public GameObject Paushbtn;
    public GameObject Bus1;
    private int extrascore;
    public Text score_text;
    private int oldscore;
    [Header("Scores")]
    private int fixscore = 200;
    void Start()
    {
        Time.timeScale = 1f;
        DrivingModePanel.SetActive(false);
        GameOverpanel.SetActive(false);
        levelComplatePanel.SetActive(false);
        paushedPanel.SetActive(false);
        Paushbtn.SetActive(true);
        // Captured at scene start, so the level reward is added to the score as it stood on entry.
        oldscore = PlayerPrefs.GetInt("Score");
        bus_script = playerupdown_script.bus;
    }

    private void Update()
    {
        // win is static and cleared right after handling, so LevelComplate runs once per win.
        if (bus_Script.win)
        {
            LevelComplate();
            bus_Script.win = false;
        }
    }

    public void DrivingModelpanelShow() 
    {
        DrivingModePanel.SetActive(true);
        Time.timeScale = 0f;
    }

    public void DrivingModelpanelHide()
    {
        DrivingModePanel.SetActive(false);
        Time.timeScale = 1f;
    }

    public void paushed()
    {
        Time.timeScale = 0f;
        paushedPanel.SetActive(true);
        Paushbtn.SetActive(false);
    }
    public void play()
    {
        Time.timeScale = 1f;
        paushedPanel.SetActive(false);
        Paushbtn.SetActive(true);
        Bus1.SetActive(true);
    }
    public void restart()
    {
        // Clearing NextStop makes the reloaded scene read it as 0 rather than the value from this
        // run.
        PlayerPrefs.DeleteKey("NextStop");
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void NextMission()
    {
        // Reloads the current scene with the saved Level raised by one.
        PlayerPrefs.SetInt("Level", PlayerPrefs.GetInt("Level")+1);
        Bus1.GetComponent<RCC_CarControllerV3>().enabled = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void Home()
    {
        SceneManager.LoadScene(0);
    }
    public void gameOver()
    {
        Bus1.SetActive(false);
        score_time.timer = false;
        GameOverpanel.SetActive(true);
    }
    public void LevelComplate()
    {
        levelComplatePanel.SetActive(true);
        score_time.timer = false;
        // The cast binds before the multiplication, so 12.7 seconds left gives 12 * 100 = 1200,
        // and the saved score becomes oldscore + 1200 + 200.
        int timescore = (int)score_time.totalTime * 100;
        PlayerPrefs.SetInt("Score", (oldscore+ timescore+ fixscore));
        score_text.text = PlayerPrefs.GetInt("Score").ToString();
        int now = PlayerPrefs.GetInt("Level");
        // Level + 1, never lower than the value already saved.
        PlayerPrefs.SetInt("Unlock_Next_Level", Mathf.Max(now + 1, PlayerPrefs.GetInt("Unlock_Next_Level")));
    }
}
