/*
 * Handles the on-screen race controls. left, right and Exit set CarUserControl.h to -1, 1 or 0 and
 * show or hide the arrow images. restart raises CarController.clickrestart, and PAUSE and
 * playbutton freeze and resume time along with the pause menu. backbutton marks the game as failed
 * in PlayerPrefs and runs FailGame. In competition mode FailGame reports the loss to the server,
 * then it resets the time scale and loads the "main" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Networking;


namespace UnityStandardAssets.Vehicles.Car
{
    public class AndroidCarController : MonoBehaviour
    {
        

        
        private float h,v;
        
        public CarUserControl car;
        
        public CarController m_car;

        
        public GameObject menu_pause;
        public GameObject aff_fleche_gauche ;
        public GameObject aff_fleche_droite ;

        /// <summary>
        /// Set to 1 in Awake and cleared before the first report, so another back press in the same
        /// scene posts nothing more.
        /// </summary>
        public int onlyoncefail;
        IEnumerator FailGame()
        {
            if (PlayerPrefs.GetString("mode_jeu")=="compet")
            {
                if (onlyoncefail == 1)
                {
                    onlyoncefail = 0;
                    WWWForm form = new WWWForm();
                    form.AddField("id_user", GoogleID.IDuser);
                    form.AddField("pseudo", GoogleID.pseudo);
                    form.AddField("car_name", PlayerPrefs.GetString("Player_car"));
                    form.AddField("map_name", PlayerPrefs.GetString("map_name"));
                    form.AddField("win_loose", "fail");

                    UnityWebRequest www = UnityWebRequest.Post("http://www.racing-server.example/fail_game.php", form);

                    yield return www.SendWebRequest();
                    if (www.isNetworkError)
                    {
                        Debug.Log("Send Datas Error" + www.error);
                        // Unity treats a yielded string as a one-frame wait; the value itself is
                        // not used.
                        yield return www.error;
                    }
                    else
                    {
                        string retourData = www.downloadHandler.text;
                        Debug.Log(retourData);
                        yield return retourData;
                    }
                    www.Dispose();

                }

            }
            yield return null;
            // Reset to 1 before loading, since PAUSE may have left time scale at 0.
            Time.timeScale = 1;
            SceneManager.LoadScene("main");
        }
        void Awake()
        {
            onlyoncefail = 1;
            m_car = GetComponent<CarController>();
            menu_pause.SetActive(false);
        }
        public void left()
        {
            
            car.h = -1;
            aff_fleche_gauche.SetActive(true);
            
        }
        public void right()
        {
            car.h = 1;
            aff_fleche_droite.SetActive(true);

        }

        public void Exit()
        {

            car.h = 0;
            if(CarController.ontheroad==false )
            {
               
            }
            aff_fleche_gauche.SetActive(false);
            aff_fleche_droite.SetActive(false);

        }

        public void restart()
        {
            CarController.clickrestart = true;
        }

        public void PAUSE()
        {
            menu_pause.SetActive(true);
            menu_pause.SetActive(true);
            // A time scale of 0 halts scaled time and physics steps until playbutton or FailGame
            // restores 1.
            Time.timeScale = 0;
            menu_pause.SetActive(true);


        }

        public void backbutton()
        {

            PlayerPrefs.SetString("winorlooseGame", "fail");
            PlayerPrefs.SetString("do_tuto", "false");

            StartCoroutine(FailGame());
        }

        public void playbutton()
        {
            Time.timeScale = 1;
            menu_pause.SetActive(false);

        }
    }
}
