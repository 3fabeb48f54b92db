/*
 * Handles the main menu buttons, which set mode keys in PlayerPrefs and then open a panel or load
 * a scene. Before acting, the play, solo, garage, ranking and training handlers check
 * GoogleID.firstco and open the account-creation panel instead when it is set. Scene loads keep
 * the googleID object alive across the switch. The do_training, mode_jeu and env_number keys
 * written here are read back by LoadParty to choose which scenes to load. Awake closes the panels
 * before any button is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;



public class LoadManager : MonoBehaviour
{

    public static bool new_player;
    public GameObject playerInstance;
    public GameObject no_connection;
    public GameObject create_account;
    public GameObject googleID;
    public GameObject canvas_space;
    public GameObject camera;
    public bool switchplanet;
    public GameObject canvas_ranking;
    public GameObject AffShop;

    /// <summary>
    /// Shows the no-connection message for four seconds of scaled game time, then hides it; this
    /// takes effect only when run with StartCoroutine.
    /// </summary>
    IEnumerator NocoMessage()
    {
        no_connection.SetActive(true);
        yield return (new WaitForSeconds(4));
        no_connection.SetActive(false);


    }

    public void PlayOnline()
    {
        // Clearing do_training keeps LoadParty from taking its training branch, so compet decides
        // the scenes.
        PlayerPrefs.SetString("do_training", "false");
        PlayerPrefs.SetString("mode_jeu", "compet");
        if (GoogleID.firstco)
        {
            Debug.Log("création d'un compte utilisateur");
            create_account.SetActive(true);

        }
        else
        {

            // With no pseudo set, the button does nothing.
            if (GoogleID.pseudo != null)
            {
                PlayerPrefs.SetString("mode_jeu", "compet");
                // A single-mode load unloads the current scene's objects, so googleID must be
                // marked first to survive into LoadParty.
                DontDestroyOnLoad(googleID);
                SceneManager.LoadScene("LoadParty", LoadSceneMode.Single);
            }
        }
    }

    public void LoadSolo()
    {
        PlayerPrefs.SetString("do_training", "false");
        if (GoogleID.firstco)
        {
            Debug.Log("création d'un compte utilisateur");
            create_account.SetActive(true);

        }
        else
        {
            if (GoogleID.pseudo != null)
            {
                PlayerPrefs.SetString("mode_jeu", "solo");
                // Solo loads no scene here; it raises switchplanet and opens the space canvas
                // instead.
                switchplanet = true;
                canvas_space.SetActive(true);
            }


        }
    }

    public void LoadGarage()
    {
        PlayerPrefs.SetString("do_training", "false");
        if (GoogleID.firstco)
        {
            Debug.Log("création d'un compte utilisateur");
            create_account.SetActive(true);

        }
        else
        {
            if (GoogleID.pseudo != null)
            {
                
                DontDestroyOnLoad(googleID);
                // Garage leaves mode_jeu unchanged.
                SceneManager.LoadScene("garage", LoadSceneMode.Single);
            }
        }

    }

    public void LoadRanking()
    {
        if (GoogleID.firstco)
        {
            Debug.Log("création d'un compte utilisateur");
            create_account.SetActive(true);

        }
        else
        {
            if (GoogleID.pseudo != null)
            {

                // Unlike the other handlers, ranking writes nothing to PlayerPrefs.
                canvas_ranking.SetActive(true);


            }

        }
    }
   

    public void LoadTraining()
    {
        if (GoogleID.firstco)
        {
            Debug.Log("création d'un compte utilisateur");
            create_account.SetActive(true);

        }
        else
        {
            // Training skips the pseudo check that the other handlers apply.
            DontDestroyOnLoad(googleID);
            PlayerPrefs.SetString("env_number", "1");
            // With do_training set to true, LoadParty replaces itself with the training scene.
            PlayerPrefs.SetString("do_training", "true");
            SceneManager.LoadScene("LoadParty", LoadSceneMode.Single);
        }

    }

    public void ShopCanvas()
    {
        AffShop.SetActive(true);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    public void Awake()
    {
        // These panels start hidden so that each appears only when its button handler turns it on.
        create_account.SetActive(false);
        canvas_space.SetActive(false);
        switchplanet = false;
        canvas_ranking.SetActive(false);
        AffShop.SetActive(false);
    }


}
