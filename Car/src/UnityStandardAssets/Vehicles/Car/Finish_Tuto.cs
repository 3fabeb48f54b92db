/*
 * Ends the tutorial when the car's collider reaches this trigger. It records in PlayerPrefs that
 * the tutorial is done, sets the car controller's static finish flag, and shows the congratulation
 * and confirm objects; ClickValider returns to the main scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.SceneManagement;

namespace UnityStandardAssets.Vehicles.Car
{
    public class Finish_Tuto : MonoBehaviour
    {
        public int onlyonce;
        public GameObject congratulation;
        public GameObject valider;

        public CarController Car;

        /// <summary>
        /// Only waits two seconds; it changes no state.
        /// </summary>
        IEnumerator AfterFinish()
        {
            yield return new WaitForSeconds(2.0f);
            yield return null;
        }
        public void ClickValider()
        {
            SceneManager.LoadScene("main");
        }
        public void OnTriggerEnter(Collider other)
        {
            if (other.name == "detectBoost" || other.name == "carcube")
            {
                // onlyonce, set to 1 in Start, keeps repeated trigger hits from running this
                // twice.
                if (onlyonce == 1)
                {
                    PlayerPrefs.SetString("do_tuto", "false");
                    CarController.isFinish = true;
                    onlyonce = 0;
                    congratulation.SetActive(true);
                    valider.SetActive(true);
                    StartCoroutine(AfterFinish());

                }

            }
        }


        // Start is called before the first frame update
        void Start()
        {
            onlyonce = 1;
            Car = GetComponent<CarController>();
        }
    }
}
