/*
 * Shows only the player's chosen car. Awake finds the car object by the tag saved under Player_car
 * in PlayerPrefs, then Start hides every other object tagged skincar1 through skincar14.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class LoadCar : MonoBehaviour
{

    public GameObject[] skincar;
    public GameObject player_car;
    private int onlyonce;


    public void Awake()
    {
        // A saved name longer than five characters is used as the tag; a shorter or empty value
        // falls back to skincar1.
        if (GetPlayerCar().Length > 5) // like "skincar9"
        {
            player_car = GameObject.FindGameObjectWithTag(GetPlayerCar());
        }
        else
        {
            player_car = GameObject.FindGameObjectWithTag("skincar1");

        }

    }


    // Use this for initialization
    public void Start()
    {

        for (int i = 1; i <= 14; i++)
        {

            if (GameObject.FindGameObjectWithTag("skincar" + i) != player_car)
            {
                GameObject.FindGameObjectWithTag("skincar" + i).SetActive(false);
            }
        }
    }

    public string GetPlayerCar()
    {
        return PlayerPrefs.GetString("Player_car");
    }
}
