/*
 * Marks a training session. Awake stores env_number 1 and do_training true in PlayerPrefs. Start
 * turns off unlimited boost and, 1.5 scaled seconds later, sets CarController.clickrestart.
 */
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityStandardAssets.Vehicles.Car
{
    public class trainingMode : MonoBehaviour
    {

       
		public int onlyoncerestart=1;


		IEnumerator WaitterTuto()
		{
			// This wait uses scaled time, so it stalls while Time.timeScale is 0.
			yield return new WaitForSeconds(1.5f);
			CarController.clickrestart = true;
			yield return null;
		}

		IEnumerator StopRestart()
		{
			yield return new WaitForSeconds(3.5f);
			onlyoncerestart = 1;
		}

        private void Awake()
        {
			PlayerPrefs.SetString("env_number", "1");
			PlayerPrefs.SetString("do_training", "true");

		}


        public void Start()
        {
            CarController.BoostUnlimited = false;
			StartCoroutine(WaitterTuto());
			onlyoncerestart = 1;

		}


    }
}
