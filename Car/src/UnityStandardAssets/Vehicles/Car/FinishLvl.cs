/*
 * Ends a race run. The finish trigger captures the player's time and starts an upload coroutine,
 * which shows the score table, decides win or loss against the ghost and stores the result in
 * PlayerPrefs for the podium scene. It then posts the score, followed by the recorded ghost
 * samples, to the server. FixedUpdate counts restarts; from the third one it either offers a last
 * chance with the game paused or ends the run through LooseGame, which records a failure and posts
 * it. Static flags such as isFinish, nb_restart and get_last_yes_no are shared with CarController
 * and other scripts and steer both paths.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;


namespace UnityStandardAssets.Vehicles.Car
{
    public class FinishLvl : MonoBehaviour
    {



        int i;
        int onlyonce;
        int startjson;
        public string ghost_data;
        private bool requestFinished = false;
        private bool requestErrorOccurred = false;
        private UnityWebRequest request;
        private ArrayList formData;
        public GameObject tableau_score;
        public GameObject star_end;
        public string winOrloose;
        public static string winnerPseudo;
        /// <summary>
        /// Counts restarts in this run; -1 marks a run already ended as a loss and stops further
        /// counting. Being static, it survives scene reloads, so Start resets it.
        /// </summary>
        public static int nb_restart;
        public bool startcount;
        public float CpuPerf;
        /// <summary>
        /// Static; set once the run is over. While it is true, FixedUpdate no longer counts
        /// restarts.
        /// </summary>
        public static bool isFinish;
        public GameObject googleID;
        public GameObject soundfinish;
        public GameObject OKbutton;

        public GameObject get_last;
        public int onlyonce_get_last;


        /// <summary>
        /// Static. Once it turns false, FixedUpdate ends the run as a loss through NoAds, only once
        /// per scene because of onlyonceNoAD.
        /// </summary>
        public static bool get_last_yes_no;
        public static int onlyonceNoAD;
        public int onlyonceClear;
        public float TempsFinal;
        private float quatsec;
        /// <summary>
        /// Display string of the finish time, built in OnTriggerEnter and sent as time_string.
        /// </summary>
        public static string yourtime;

        public GameObject Tab_score_win_panneau;
        public GameObject Tab_score_loose_panneau;

        public GameObject NewBestTime;

        public void NoAds()
        {
            
                Debug.Log("nOADS");

                StartCoroutine(LooseGame(nb_restart));
            


        }

        public void CliCKNext()
        {
            // The UserDatas object is kept alive across the scene change so the podium scene can
            // still reach it.
            DontDestroyOnLoad(googleID);
            SceneManager.LoadSceneAsync("podium");
        }

        /// <summary>
        /// Ends the run as a failure. It freezes control through the CarController flags, stores
        /// the ghost as winner in PlayerPrefs for the podium scene, shows "Fail" in the score table
        /// and posts a fail record.
        /// </summary>
        public IEnumerator LooseGame(int nb_restart)
        {
            Debug.Log("fail else nb_restart" + nb_restart);

            CarController.isFinish = true;
            isFinish = true;
            CarController.FailGame = true;
            PlayerPrefs.SetString("looser_car", PlayerPrefs.GetString("Player_car"));
            PlayerPrefs.SetString("winner_car", GhostGetData.carGhostName);

            PlayerPrefs.SetString("winner_boost", GhostGetData.boostOFghost);


            PlayerPrefs.SetString("winorlooseGame", "fail");
            PlayerPrefs.SetString("winnerPseudo", GhostGetData.pseudo_advers);


            WWWForm form = new WWWForm();
            form.AddField("id_user", GoogleID.IDuser);
            form.AddField("pseudo", GoogleID.pseudo);
            form.AddField("car_name", PlayerPrefs.GetString("Player_car"));
            form.AddField("map_name", PlayerPrefs.GetString("map_name"));

            star_end.SetActive(false);
            tableau_score.SetActive(true);
            yourScore.your_time.text = "Fail";
            AdversScore.advers_time.text = GhostGetData.affiche_time_adverse;


            pseudoAdvers.pseudo_Advers.text = GhostGetData.pseudo_advers + " :";

            Tab_score_win_panneau.SetActive(false);


            form.AddField("win_loose", "fail");

            // Competition runs post to the fail endpoint and show OK only after a reply without a
            // network error. Other runs post to the solo score endpoint and show OK either way. OK
            // is shown again after both branches, so it appears even when the competition request
            // fails.
            if (PlayerPrefs.GetString("mode_jeu") == "compet")
            {
                UnityWebRequest www = UnityWebRequest.Post("http://www.racing-game.example/fail_game.php", form);


                yield return www.SendWebRequest();
                if (www.isNetworkError)
                {
                    Debug.Log("Send Datas Error" + www.error);

                }
                else
                {
                    string retourData = www.downloadHandler.text;
                    Debug.Log(retourData);

                    OKbutton.SetActive(true);
                }
                www.Dispose();

            }
            else
            {
                UnityWebRequest save_score = UnityWebRequest.Post("http://www.racing-game.example/save_score_solo.php", form);


                yield return save_score.SendWebRequest();
                if (save_score.isNetworkError)
                {
                    Debug.Log("Send Datas Error" + save_score.error);

                }
                else
                {
                    string retourData = save_score.downloadHandler.text;
                    Debug.Log(retourData);

                }
                save_score.Dispose();

                OKbutton.SetActive(true);

            }

            OKbutton.SetActive(true);

        }







        /// <summary>
        /// Runs once per finish. It builds one form and keeps adding to it, so the ghost request at
        /// the end carries the user, car, map, time, ghost side and win_loose fields as well as the
        /// samples.
        /// </summary>
        IEnumerator Upload(ArrayList ghostsave)
        {


            WWWForm form = new WWWForm();
            form.AddField("id_user", GoogleID.IDuser);
            form.AddField("pseudo", GoogleID.pseudo);
            form.AddField("car_name", PlayerPrefs.GetString("Player_car"));
            form.AddField("map_name", PlayerPrefs.GetString("map_name"));
            // Invariant culture keeps a dot as the decimal separator whatever the device locale.
            form.AddField("time", TempsFinal.ToString(CultureInfo.InvariantCulture));
            form.AddField("time_string", yourtime);
            form.AddField("BoostEffect", PlayerPrefs.GetString("BoostEffect"));

            // The player's ghost is stored on the side opposite the opponent ghost: "gauche" gives
            // "droite", "droite" gives "gauche", and any other value also gives "gauche".
            if (GhostGetData.ghost_position == "gauche")
            {
                form.AddField("ghost_position", "droite");

            }
            else if (GhostGetData.ghost_position == "droite")
            {
                form.AddField("ghost_position", "gauche");
            }
            else
            {
                form.AddField("ghost_position", "gauche");
            }


            // FindGameObjectWithTag only finds active objects, so star_end must still be active at
            // this point.
            GameObject.FindGameObjectWithTag("star_end").SetActive(false);
            yield return new WaitForSeconds(1);

            tableau_score.SetActive(true);
            yourScore.your_time.text = yourtime;

            AdversScore.advers_time.text = GhostGetData.affiche_time_adverse;


            pseudoAdvers.pseudo_Advers.text = GhostGetData.pseudo_advers + " :";


            // A tie counts as a win: with TempsFinal 42.0 and a ghost time of 42.0, the player is
            // the winner.
            if (TempsFinal <= GhostGetData.time_float)//win
            {
                Tab_score_loose_panneau.SetActive(false);
                winOrloose = "win";
                PlayerPrefs.SetString("winner_car", PlayerPrefs.GetString("Player_car"));
                PlayerPrefs.SetString("looser_car", GhostGetData.carGhostName);
                PlayerPrefs.SetString("winner_boost", PlayerPrefs.GetString("BoostEffect"));


                PlayerPrefs.SetString("winorlooseGame", "win");
                PlayerPrefs.SetString("winnerPseudo", "you");


            }
            else//loose
            {
                Tab_score_win_panneau.SetActive(false);
                winOrloose = "loose";

                PlayerPrefs.SetString("looser_car", PlayerPrefs.GetString("Player_car"));
                PlayerPrefs.SetString("winner_car", GhostGetData.carGhostName);
                PlayerPrefs.SetString("winner_boost", GhostGetData.boostOFghost);

                PlayerPrefs.SetString("winorlooseGame", "loose");
                PlayerPrefs.SetString("winnerPseudo", GhostGetData.pseudo_advers);

            }
            form.AddField("win_loose", winOrloose);

            yield return new WaitForSeconds(0.7f);
            if (PlayerPrefs.GetString("mode_jeu") == "compet")
            {
                UnityWebRequest save_score = UnityWebRequest.Post("http://www.racing-game.example/save_score.php", form);


                yield return save_score.SendWebRequest();
                if (save_score.isNetworkError)
                {
                    Debug.Log("Send Datas Error" + save_score.error);

                }
                else
                {
                    string retourData = save_score.downloadHandler.text;

                }
                save_score.Dispose();


            }
            else
            {
                // In solo mode the level number is the text after the first 't' of map_name. When
                // it is at least unlock_lvl, the next level is unlocked: level 4 with unlock_lvl 4
                // sets unlock_lvl to 5. A map name without a 't' followed by digits makes the
                // index or int.Parse throw.
                if (int.Parse(PlayerPrefs.GetString("map_name").Split('t')[1]) >= PlayerPrefs.GetInt("unlock_lvl"))
                {

                    PlayerPrefs.SetInt("unlock_lvl", int.Parse(PlayerPrefs.GetString("map_name").Split('t')[1]) + 1);
                }
                UnityWebRequest save_score = UnityWebRequest.Post("http://www.racing-game.example/save_score_solo.php", form);


                yield return save_score.SendWebRequest();
                if (save_score.isNetworkError)
                {
                    Debug.Log("Send Datas Error" + save_score.error);

                }
                else
                {
                    string retourData = save_score.downloadHandler.text;
                    Debug.Log(retourData);

                }
                save_score.Dispose();

            }



            yield return null;
            Debug.Log("nb data ghost to send" + GhostGetData.ghostsave.Count);
            // Each ghost sample becomes a field named ghost_data0, ghost_data1 and so on. The
            // coroutine waits for a fixed update at j = 0, 6, 12 and so on, which spreads the work
            // over frames.
            for (var j = 0; j < GhostGetData.ghostsave.Count; j++)
            {
                form.AddField("ghost_data" + j, GhostGetData.ghostsave.ToArray()[j].ToString());
                if (j % 6 == 0)
                {
                    yield return new WaitForFixedUpdate();
                }
            }
            // The shared sample list is cleared once it has been copied into the form, so the next
            // run records from empty.
            GhostGetData.ghostsave.Clear();
            UnityWebRequest www = UnityWebRequest.Post("http://www.racing-game.example/save_ghost.php", form);


            yield return www.SendWebRequest();
            if (www.isNetworkError)
            {
                Debug.Log("Send Datas Error" + www.error);

            }
            else
            {
                string retourData = www.downloadHandler.text.Trim();
                Debug.Log(retourData);

                // The reply is trimmed first so trailing whitespace or newlines do not defeat
                // these exact comparisons.
                if (retourData == "new_best_time!okghost" || retourData == "first_score!okghost")
                {
                    NewBestTime.SetActive(true);
                }

                OKbutton.SetActive(true);
                CarController.isFinish = true;// ferme le controlle aux joueur 
                isFinish = true;// affiche l'ok et ferme le getlast.


            }
            www.Dispose();

            // Whatever the ghost request returned, the run ends with OK visible and player control
            // closed.
            if (OKbutton.activeInHierarchy == false)
            {
                OKbutton.SetActive(true);
            }
            CarController.isFinish = true;// ferme le controlle aux joueur 
            isFinish = true;// affiche l'ok et ferme le getlast.

            yield return null;
        }


        /// <summary>
        /// Locates the tagged star_end and UserDatas objects and resets per-run counters before any
        /// trigger or FixedUpdate can use them.
        /// </summary>
        void Awake()
        {

            i = 0;
            CpuPerf = 0;
            isFinish = false;
            onlyonce = 1;
            onlyonce_get_last = 1;
            startjson = 1;
            star_end = GameObject.FindGameObjectWithTag("star_end");
            googleID = GameObject.FindGameObjectWithTag("UserDatas");
            onlyonceClear = 1;
            quatsec = 0;
            TempsFinal = 0;
            NewBestTime.SetActive(false);
        }

        void Start()
        {
            OKbutton.SetActive(false);
            nb_restart = 0;
            tableau_score.SetActive(false);
            get_last = GameObject.FindGameObjectWithTag("get_last");
            get_last_yes_no = true;
            onlyonceNoAD = 1;

        }



        /// <summary>
        /// Either the boost detector or the car body may touch the finish first. onlyonce lets only
        /// the first contact count until a restart resets it.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {

            if (other.name == "detectBoost" || other.name == "carcube")
            {

                if (onlyonce == 1)
                {
                    // The dots in the timer string become colons, and hundredths are appended: for
                    // time_calcul_sec 12.345, 1234 % 100 gives ":34".
                    yourtime = timmerGame.temps_game_string.Replace(".", ":") + ":" + ((int)(timmerGame.time_calcul_sec * 100) % 100).ToString("00");
                    TempsFinal = timmerGame.time_calcul;


                    CarController.isFinish = true;// ferme le controlle aux joueur 
                    isFinish = true;// affiche l'ok et ferme le getlast.

                    onlyonce = 0;
                    StartCoroutine(Upload(GhostGetData.ghostsave));
                }




            }

        }




        void FixedUpdate()
        {
            // While restart is pressed on an unfinished run, the finish guards are re-armed.
            // startcount lets one press count as a single restart; it goes back to true only in a
            // frame where restart is not pressed.
            if (CarController.clickrestart & !isFinish)
            {

                onlyonce = 1;
                startjson = 1;

                if (startcount && nb_restart != -1)//permet de compter un seul restart a la fois 
                {
                    nb_restart++;
                    CarController.nb_restart++;
                    // The third counted restart reaches the limit. Players with remove_ads "1" are
                    // held at 2, so each later restart hits the limit again without a penalty.
                    // Other players see the last-chance offer with time stopped.
                    if (nb_restart >= 3)
                    {

                        if (onlyonce_get_last == 1)
                        {
                            onlyonce_get_last = 0;

                            if (GoogleID.remove_ads == "1")
                            {
                                nb_restart = 2;
                                CarController.nb_restart = 2;
                            }

                            else
                            {

                                CarController.Aff_get_last = true;
                                Time.timeScale = 0f;

                                Debug.Log("pauseremoveads" + GoogleID.remove_ads);


                                if (get_last_yes_no == false)
                                {
                                    nb_restart = -1;
                                    StartCoroutine(LooseGame(nb_restart));
                                }
                            }


                        }
                        else
                        {
                            // Reaching the limit a second time in the same scene ends the run as a
                            // loss.
                            nb_restart = -1;
                            StartCoroutine(LooseGame(nb_restart));

                        }
                    }

                    startcount = false;

                }


            }

            else
            {
                startcount = true;
                onlyonceClear = 1;
            }


            // Once get_last_yes_no is false, the run is lost through NoAds. onlyonceNoAD, reset in
            // Start, keeps that to one call per scene.
            if (get_last_yes_no == false && onlyonceNoAD==1)
            {
                NoAds();
                onlyonceNoAD = 0;
                Debug.Log("NoADS");
            }
        }

    }
}
