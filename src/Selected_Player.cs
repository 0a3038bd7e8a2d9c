/*
 * Activates only the vehicle whose index is saved as Player, deactivates the rest, and points the
 * camera, minimap and LevelUi's Bus1 at the chosen one; if the saved index is outside the array,
 * every vehicle is deactivated.
 */
using UnityEngine;

public class Selected_Player : MonoBehaviour
{
    public GameObject [] players;
    public RCC_Camera camera_Script;
    public bl_MiniMap minmap;
    public LevelUi levelui;

    void Start()
    {
        for(int i =0 ;i< players.Length ; i++)
        {
            if(i == PlayerPrefs.GetInt("Player"))
            {
                players[PlayerPrefs.GetInt("Player")].SetActive(true);
                camera_Script.playerCar = players[PlayerPrefs.GetInt("Player")].transform;
                minmap.m_Target = players[i];
                levelui.Bus1 = players[i];
            }
            else
            {
                players[i].SetActive(false);
            }
        }
    }

    
}
