/*
 * Drives the main menu: a play panel, a paged level-selection panel, a player-selection panel, a
 * sound toggle, the saved score and a loading bar. Start puts the panels in their menu state and
 * reads saved values from PlayerPrefs. Update then mirrors the score every frame, derives the
 * Sound preference and the global volume from whichever sound button is active, and hides level
 * locks up to the saved unlock count. Level buttons store a Level value and load a scene by build
 * index asynchronously, showing progress while it loads.
 */
using System.Collections;
using System.Security.Cryptography.X509Certificates;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Home_Script : MonoBehaviour
{
    [SerializeField] public GameObject PlayPanel;
    [Header("LevelSelection")]
    [SerializeField] public GameObject backbtn;
    [SerializeField] public GameObject LevelSelectionPanel;
    [SerializeField] public GameObject L1TOL9;
    [SerializeField] public GameObject L10TOL15;
    [Header("LoadingBar")]
    [SerializeField] public GameObject LoadingScreen;
    [SerializeField] public Slider slider;
    [SerializeField] public Text Progresstext;
    [Header("SoundBtn")]
    [SerializeField] public GameObject Soundon;
    [SerializeField] public GameObject Soundoff;
    [Header("Locks")]
    [SerializeField] public int next_level_for_unlock;
    [SerializeField] public GameObject[] locks;
    [Header("Score")]
    [SerializeField] public GameObject ScoreBox;
    [SerializeField] public Text score;
    [Header("playerselection")]
    [SerializeField] public GameObject playerselectionpanel;
    [SerializeField] public GameObject BGIMG;
    private void Awake()
    {
        // GetInt returns 0 for a missing key, so until PlayerUpDown has stored defaultsound as 1
        // the game forces Sound on; after that the saved choice is kept.
        if(PlayerPrefs.GetInt("defaultsound")==0)
        {
            PlayerPrefs.SetInt("Sound" ,1);
        }    
    }
    void Start()
    {
        // Time scale is global and survives scene loads, so a game scene left paused at 0 would
        // otherwise freeze this menu.
        Time.timeScale= 1;
        PlayPanel.SetActive(true);
        LoadingScreen.SetActive(false);
        LevelSelectionPanel.SetActive(false);
        backbtn.SetActive(false);
        ScoreBox.SetActive(true);
        playerselectionpanel.SetActive(false);
        BGIMG.SetActive(true);
       
        if(PlayerPrefs.GetInt("Sound") == 1)
        {
            Soundon.SetActive(true);
            Soundoff.SetActive(false);
        }
        else
        {
            Soundoff.SetActive(true);
            Soundon.SetActive(false);
        }
        // Read only here, so a changed unlock count is seen only when the menu scene starts again.
        next_level_for_unlock = PlayerPrefs.GetInt("Unlock_Next_Level");
        // Every lock starts shown; UnlockLevel hides the unlocked prefix on each Update.
        for (int i = 0;i<locks.Length;i++)
        {
            locks[i].SetActive(true);
        }

        score.text = PlayerPrefs.GetInt("Score").ToString();
    }

   
    void Update()
    {
        score.text = PlayerPrefs.GetInt("Score").ToString();
        // The active button decides the saved value: whatever soundOn or soundOff writes is
        // overwritten here on the next frame.
        if (Soundon.activeInHierarchy)
        {
            PlayerPrefs.SetInt("Sound" , 1);
            AudioListener.volume = 1;
        }
        if (Soundoff.activeInHierarchy)
        {
            PlayerPrefs.SetInt("Sound", 0);
            AudioListener.volume = 0;
        }
        UnlockLevel();
    }


    public void UnlockLevel()
    {
        // Hides locks 0 to next_level_for_unlock - 1, capped at the array length; a saved value of
        // 3 hides the first three locks.
        for (int i =0;i< next_level_for_unlock && i < locks.Length; i++)
        {
            locks[i].SetActive(false);
        }
    }
    public void PlayBtn()
    {
        PlayPanel.SetActive(false);
        LevelSelectionPanel.SetActive(true);
        L1TOL9.SetActive(true);
        backbtn.SetActive(true);
        ScoreBox.SetActive(false);
    }
    public void Select_player_btn()
    {
        playerselectionpanel.SetActive(true);
        PlayPanel.SetActive(false);
        BGIMG.SetActive(false);
    }
    public void Back()
    {
        PlayPanel.SetActive(true);
        LevelSelectionPanel.SetActive(false);
        backbtn.SetActive(false);
        ScoreBox.SetActive(true);
    }
    public void Next()
    {
        L1TOL9.SetActive(false);
        L10TOL15.SetActive(true);

    }
    public void Prev()
    {
        L1TOL9.SetActive(true);
        L10TOL15.SetActive(false);
    }
    public void soundOn()
    {
        Soundoff.SetActive(true);
        Soundon.SetActive(false);
        PlayerPrefs.SetInt("Sound", 1);
    }
    public void soundOff()
    {
        PlayerPrefs.SetInt("Sound" ,0);
        Soundoff.SetActive(false);
        Soundon.SetActive(true);
    }

    public void SelectLevel(int i)
    {
        StartCoroutine(LoadSceneAsynchronously(i));

    }
    
    public void setLevelValue(int i)
    {
        PlayerPrefs.SetInt("Level", i);
    }

   

    IEnumerator LoadSceneAsynchronously(int buildIndex)
    {
        LoadingScreen.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(buildIndex);
        while (!operation.isDone)
        {
            // Unity reports load progress only up to 0.9 before activation, so dividing by 0.9
            // maps it to 0–1: a raw 0.45 becomes 0.5 and shows 50%.
            float progress = Mathf.Clamp01(operation.progress / .9f);
            slider.value = progress;
            Progresstext.text = Mathf.FloorToInt(progress * 100) + "%";
            yield return null;
        }
    }

}
