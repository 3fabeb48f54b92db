/*
 * Runs in the loading scene and picks which scenes to load from PlayerPrefs flags. Start launches
 * a coroutine that checks do_tuto first, then do_training; each of these replaces the current
 * scene with a single load. Otherwise the coroutine loads player_instance, an environment scene
 * chosen by env_number and a circuit scene, all additively. Competition mode draws the circuit and
 * environment at random and saves them to map_name and env_number. Other modes reuse the values
 * already saved. Awake shows either the tutorial or the planet object, depending on whether the
 * player's rank is even or odd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets.Vehicles.Car;

namespace UnityStandardAssets.Vehicles.Car
{

public class LoadParty : MonoBehaviour
{

    public string map;
    public string envirronnement;
    /// <summary>
    /// Static so other scripts can read it; every one of the four environment branches sets it to
    /// true.
    /// </summary>
    public static bool spaceEnv;
    private int onlyonce;
    public GameObject tuto;
    public GameObject planet;
    public int mapNumber;

   public void Awake()
    {
        onlyonce = 1;
        // An even rank hides tuto and an odd one hides planet, so rank "4" keeps planet visible; a
        // non-numeric rank makes int.Parse throw before either is hidden.
        if (int.Parse(global::GoogleID.rank) % 2 == 0)
        {
            tuto.SetActive(false);
        }
        else
        {
            planet.SetActive(false);
        }
    }



    IEnumerator LoadAsyncScene()
    {

        // The tutorial check comes before training, so do_tuto wins when both are "true".
        if (PlayerPrefs.GetString("do_tuto") == "true")
        {
            PlayerPrefs.SetString("env_number", "1");
            SceneManager.LoadScene("Tuto", LoadSceneMode.Single);
            yield break;

        }
        else { 
        if (PlayerPrefs.GetString("do_training") == "true")
        {
            PlayerPrefs.SetString("env_number", "1");
            SceneManager.LoadScene("training", LoadSceneMode.Single);
            yield break;

        }
        else
        {
            if (PlayerPrefs.GetString("mode_jeu") == "compet") // si le joueur ne va pas en training
            {   // il faut séléctionner aléatoirement la map ici.

                // player_instance is loaded first, and the environment and circuit scenes are
                // stacked on it additively.
                SceneManager.LoadSceneAsync("player_instance", LoadSceneMode.Additive);

                onlyonce = 0;

                // Unity's integer Random.Range excludes its upper bound, so each draw is 1 to 999
                // and their sum is 2 to 1998.
                int val = Random.Range(1, 1000);
                int val2 = Random.Range(1, 1000);
                val = val + val2;



                if (global::GoogleID.nb_party <= 7)
                {
                        // Players with seven or fewer parties get circuits 1 to 7. A remainder of
                        // 0 becomes 7, so val 700 gives circuit 7 and val 15 gives circuit 1.
                        mapNumber = val%7;
                        if (mapNumber == 0)
                    {
                        mapNumber = 7;
                    }
                }
                else
                {


                    // Premium players draw from circuits 1 to 31 and others from 1 to 25, with a
                    // zero remainder again moved to the top. For example, val 62 gives 31 for
                    // premium (62 % 31 = 0) and 12 otherwise.
                    if (global::GoogleID.premium == 1)
                    {
                        mapNumber = val % 31;
                        if (mapNumber == 0)
                        {
                            mapNumber = 31;
                        }
                    }
                    else
                    {
                        mapNumber = val % 25;
                        if (mapNumber == 0)
                        {
                            mapNumber = 25;
                        }
                    }

                }

                  Debug.Log("randomMap" + mapNumber);

                 
                string randomMap;
                randomMap = "circuit" + mapNumber.ToString();

                int intEnv = Random.Range(1, 1000);
                // The remainder is 0 to 3; for example, 999 % 4 = 3, which the switch turns into
                // environment 4.
                intEnv = intEnv % 4;

                Debug.Log(intEnv);

                switch (intEnv)
                {
                    case 0:
                    intEnv = 1;
                    break;

                    case 1:
                        intEnv = 2;
                        break;

                    case 2:
                        intEnv = 3;
                        break;
                    
                    case 3:
                        intEnv = 4;
                        break;

                    default:
                        intEnv = 1;
                        break;

                }

                // Writing env_number before the string checks lets this branch share the same
                // environment tests as the non-competition branch.
                PlayerPrefs.SetString("env_number", intEnv.ToString());


                // Environments 1 to 4 load Big_city, Space, Ice and fantasy2 in that order.
                if (PlayerPrefs.GetString("env_number") == "1")
                {
                    SceneManager.LoadSceneAsync("Big_city", LoadSceneMode.Additive);
                    spaceEnv = true;



                }
                if (PlayerPrefs.GetString("env_number") == "2")
                {
                    SceneManager.LoadSceneAsync("Space", LoadSceneMode.Additive);
                    spaceEnv = true;
                

                }
                if (PlayerPrefs.GetString("env_number") == "3")
                {
                    SceneManager.LoadSceneAsync("Ice", LoadSceneMode.Additive);
                    spaceEnv = true;


                }

                if (PlayerPrefs.GetString("env_number") == "4")
                {
                    SceneManager.LoadSceneAsync("fantasy2", LoadSceneMode.Additive);
                    spaceEnv = true;


                }


                // la on load la classe des routes


                PlayerPrefs.SetString("map_name", randomMap);
                // Saving map_name here is what lets the non-competition branch below load a
                // circuit by reading the key back.
                SceneManager.LoadSceneAsync(randomMap, LoadSceneMode.Additive);
                

            }
            else
            {


                // Non-competition modes draw nothing; they take env_number and map_name exactly as
                // already stored.
                SceneManager.LoadSceneAsync("player_instance", LoadSceneMode.Additive);

               

                onlyonce = 0;

                if (PlayerPrefs.GetString("env_number") == "1")
                {
                    SceneManager.LoadSceneAsync("Big_city", LoadSceneMode.Additive);


                    spaceEnv = true;

                }
                if (PlayerPrefs.GetString("env_number") == "2")
                {
                    SceneManager.LoadSceneAsync("Space", LoadSceneMode.Additive);


                    spaceEnv = true;

                }
                if (PlayerPrefs.GetString("env_number") == "3")
                {
                    SceneManager.LoadSceneAsync("Ice", LoadSceneMode.Additive);


                    spaceEnv = true;

                }

                if (PlayerPrefs.GetString("env_number") == "4")
                {
                    SceneManager.LoadSceneAsync("fantasy2", LoadSceneMode.Additive);
                    spaceEnv = true;


                }

                SceneManager.LoadSceneAsync(PlayerPrefs.GetString("map_name"), LoadSceneMode.Additive);

                }



            }
        }// end tuto
        // None of the async loads are awaited, so the coroutine ends after one frame while the
        // additive loads continue on their own.
        yield return null;

    }
    


    // Use this for initialization
    public void Start()
    {

        // Because this runs only in Start, it turns the loading icon once by a small angle and
        // does not spin it.
        GameObject.FindGameObjectWithTag("loading_rotate").transform.Rotate(Vector3.forward * Time.fixedDeltaTime * 20);

        // Appelle la routine de chargement de la scène secondaire
        StartCoroutine(LoadAsyncScene());


    }

}

}
