/*
 * Runs the vehicle selection and shop screen. index (0 to 3) picks one of four display positions,
 * and the object glides toward it each frame; a playerPrice entry of 0 means the vehicle is owned.
 * Ownership is kept in PlayerPrefs as player0 to player3 set to 1, the chosen vehicle as Player,
 * and coins are the saved Score, so buying spends the same value the levels add to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Select_Bus : MonoBehaviour
{
    public int index;
    public int counter;

    [SerializeField] GameObject[] vehicles;
    [SerializeField] int[] playerPrice;

    public GameObject playpanel;
    public GameObject playerselectpanel;
    public GameObject Areyousure;
    public GameObject selectplayerbtn;
    public GameObject buyplayerbtn;

    public GameObject playerpos1;
    public GameObject playerpos2;
    public GameObject playerpos3;
    public GameObject playerpos4;
    public int currentplayer;
    public Text Playerprice;
    public GameObject Lock;
    public GameObject nomoney;
    public int availcoin;
    public Text totalcoin;
    public GameObject BgImg;

    private void Awake()
    {
        // Starts at 1, so only vehicles 1 to 3 have their prices cleared from saved ownership;
        // vehicle 0 keeps its serialized price.
        for (int i = 1; i < 4; i++)
        {
            if (PlayerPrefs.GetInt("player" + i + "") == 1)
            {
                playerPrice[i] = 0;
                Lock.SetActive(false);
            }

        }

    }
    private void Start()
    {
        //used for retrive player player that stored in eairl career
        index = PlayerPrefs.GetInt("Player", index);

        nomoney.SetActive(false);
        Areyousure.SetActive(false);

        startpricezero();
    }
    private void Update()
    {
        // Called every frame so the buttons, lock and price follow index after Next, Prev or a
        // purchase.
        startpricezero();
        availcoin = PlayerPrefs.GetInt("Score");
        if (index == 0)
        {
            // Lerp by deltaTime * 3 covers a fraction of the remaining gap each frame, giving an
            // eased slide toward the target.
            transform.position = Vector3.Lerp(transform.position, playerpos1.transform.position, Time.deltaTime * 3f);
        }
        if (index == 1)
        {
            transform.position = Vector3.Lerp(transform.position, playerpos2.transform.position, Time.deltaTime * 3f);
        }
        if (index == 2)
        {
            transform.position = Vector3.Lerp(transform.position, playerpos3.transform.position, Time.deltaTime * 3f);
        }
        if (index == 3)
        {
            transform.position = Vector3.Lerp(transform.position, playerpos4.transform.position, Time.deltaTime * 3f);
        }


    }
    public void startpricezero()
    {
        // A non-zero price means locked: show the buy button and the price; zero means owned: show
        // the select button.
        if (playerPrice[index] != 0)
        {
            selectplayerbtn.SetActive(false);
            buyplayerbtn.SetActive(true);
            Lock.SetActive(true);
            Playerprice.text = playerPrice[index].ToString();
        }
        else
        {
            Playerprice.text = string.Empty;
            Lock.SetActive(false);
            selectplayerbtn.SetActive(true);
            buyplayerbtn.SetActive(false);
        }
    }
    public void Next()
    {
        if (index < 3)
        {
            index++;
        }

    }
    public void Prev()
    {
        if (index > 0)
        {
            index--;
        }

    }
    public void buyplayerbtnfn()
    {
        // The score is checked here to open the confirmation and again in yes, so the purchase
        // still needs enough score at the moment it is confirmed.
        if (PlayerPrefs.GetInt("Score") >= playerPrice[index])
        {
            Areyousure.SetActive(true);
        }
        else
        {
            Lock.SetActive(true);

            StartCoroutine(sorry());
        }
    }
    public void selectplayerbtnfn()
    {
        PlayerPrefs.SetInt("Player", index);
        PlayerPrefs.SetInt("player" + index + "", 1);
        Hide();
    }

    public void yes()
    {
        if (PlayerPrefs.GetInt("Score") >= playerPrice[index])
        {
            int getScore = PlayerPrefs.GetInt("Score");
            getScore -= playerPrice[index];
            PlayerPrefs.SetInt("Score", getScore);
            // Zeroing the price in memory unlocks the vehicle for this session, and the player
            // flag makes Awake do the same on later loads.
            playerPrice[index] = 0;

            PlayerPrefs.SetInt("player" + index + "", 1);
            PlayerPrefs.SetInt("Player", index);
            totalcoin.text = string.Empty + PlayerPrefs.GetInt("Score");
            Areyousure.SetActive(false);
        }

    }
    public void no()
    {
        Areyousure.SetActive(false);
    }


    public void Hide()
    {
        playerselectpanel.SetActive(false);
        playpanel.SetActive(true);
        BgImg.SetActive(true);
    }

    IEnumerator sorry()
    {
        nomoney.SetActive(true);
        yield return new WaitForSeconds(2f);
        nomoney.SetActive(false);
    }
}
