/*
 * Counts the training stars the car drives into, shows the running count briefly, and at five
 * stars opens a reward panel and posts the user id to the server. The count is a static field that
 * Start resets and Update reads every frame. Update also switches a corrective sound object from a
 * car controller flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;

namespace UnityStandardAssets.Vehicles.Car
{
    public class Collect_star : MonoBehaviour
    {
        /// <summary>
        /// Static, so every instance shares one count.
        /// </summary>
        public static int nb_stars;
        public UnityEngine.UI.Text collect_star;
        /// <summary>
        /// Cleared when the reward fires, so Update opens it at most once per run.
        /// </summary>
        public int onlyonce;
        public GameObject Reward_UI;
        public static string retourData;
        public GameObject[] GO;

        public GameObject soundcorrectif;
        public GameObject sound;
        public void CloseReward()
        {
            Reward_UI.SetActive(false);
        }

        IEnumerator GetReward()
        {
            WWWForm form = new WWWForm();

            form.AddField("id_user", GoogleID.IDuser);

            UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post("http://www.game-server.example/HaveReward.php", form);

            yield return www.SendWebRequest();


            if (www.isNetworkError)
                Debug.Log(" Send Datas Error " + www.error);
            else
            {
                retourData = www.downloadHandler.text;


                Debug.Log(retourData);

            }

            yield return null;
        }
        /// <summary>
        /// Counting waits one second, so the reward check in Update lags the fifth pickup; the text
        /// clears two seconds later.
        /// </summary>
        IEnumerator AffNbStar()
        {
            yield return new WaitForSeconds(1f);
            nb_stars = nb_stars + 1;
            collect_star.text = nb_stars + "/5 Stars collected";
            yield return new WaitForSeconds(2f);
            collect_star.text = string.Empty;
             }
        IEnumerator Message_start()
        {
            yield return new WaitForSeconds(5f);
            collect_star.text = string.Empty;
            
        }
       
        // Start is called before the first frame update
        void Start()
        {

            nb_stars = 0;
            onlyonce = 1;
            StartCoroutine(Message_start());
            Reward_UI.SetActive(false);

        }

        public void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name == "Star_training")
            {
                // Hiding the star stops it from being counted again.
                other.gameObject.SetActive(false);
                StartCoroutine(AffNbStar());

            }

        }
        public void Update()
        {
            // The PlayerPrefs key keeps the reward from firing again in later runs.
            if (nb_stars == 5 && onlyonce == 1 && !PlayerPrefs.HasKey("5stars"))
            {
                onlyonce = 0;
                Reward_UI.SetActive(true);
                StartCoroutine(GetReward());
                PlayerPrefs.SetString("5stars", "true");
            }

            // Both checks need the sound object to be inactive; while it is active, the corrective
            // sound is left as it is.
            if (CarController.soundTimeCorrectifTraining == true && sound.activeInHierarchy == false)
            {
                soundcorrectif.SetActive(true);
            }
            if (CarController.soundTimeCorrectifTraining == false && sound.activeInHierarchy == false)
            {
                soundcorrectif.SetActive(false);
            }
        }
    }
}
