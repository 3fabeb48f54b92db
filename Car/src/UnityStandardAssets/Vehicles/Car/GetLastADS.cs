/*
 * Offers one more attempt through a Unity Ads rewarded video. ViewAds shows the "getLastTry"
 * placement, and HandleShowResult (or NoView, when the player declines) writes a restart count and
 * flag into static fields of FinishLvl and CarController, hides get_last and sets Time.timeScale
 * to 1.
 */
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine;
using System.Runtime.Serialization.Json;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;



namespace UnityStandardAssets.Vehicles.Car
{
    public class GetLastADS : MonoBehaviour
    {
        public GameObject get_last;
        public GameObject TextTricks;
        IEnumerator LastRestart()
        {
            yield return new WaitForSeconds(Time.fixedDeltaTime);
            yield return null;
        }
        private void ShowRewardedVideo()
        {
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;
            Advertisement.Show("getLastTry", options);
        }

        private void HandleShowResult(ShowResult result)
        {
            // A finished video sets both nb_restart fields to 2, sets the flag true, and sets
            // CarController.clickrestart.
            if (result == ShowResult.Finished)
            {
                FinishLvl.get_last_yes_no = true;
                CarController.clickrestart = true;
                Debug.Log("fin ads");

                FinishLvl.nb_restart = 2;
                CarController.nb_restart = 2;
                Time.timeScale = 1;
                get_last.SetActive(false);
            }
            else if (result == ShowResult.Skipped)
            {
                // A skipped video still sets the flag true, but gives nb_restart 4, the same count
                // as declining.
                FinishLvl.nb_restart = 4;
                CarController.nb_restart = 4;
                FinishLvl.get_last_yes_no = true;
                get_last.SetActive(false);
                Time.timeScale = 1;
            }
            else if (result == ShowResult.Failed)
            {
                // On failure only an error is logged, so the panel stays visible and timeScale is
                // unchanged.
                Debug.LogError("Video failed to show");
            }
        }

        public void ViewAds()
        {
            ShowRewardedVideo();
        }
        public void NoView()
        {
            FinishLvl.nb_restart = 4;
            CarController.nb_restart = 4;
            // Declining differs from skipping only in setting this flag false.
            FinishLvl.get_last_yes_no = false;
            get_last.SetActive(false);
            Time.timeScale = 1;
        }
        public void Start()
        {
            // Initialize takes the game ID first and a test-mode flag second, which is true here.
            if (Advertisement.isSupported)
            {
                // Initialize the Ads service:
                Advertisement.Initialize("getLastTry", true);
            }
        }

    }
}
