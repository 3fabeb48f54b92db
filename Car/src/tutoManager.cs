/*
 * When PlayerPrefs do_tuto is "true", activates the Tuto panel after 22.5 scaled seconds and
 * pauses the game; ExitTuto hides the panel and resumes time.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;


public class tutoManager : MonoBehaviour
{
    
    public GameObject Tuto;

    public tutoManager()
    {
    }


    IEnumerator AffFistTuto()
    {
        // This wait uses scaled time, so a timeScale of 0 set elsewhere delays it.
        yield return new WaitForSeconds(22.5f);
        Tuto.SetActive(true);
        yield return null;
        Tuto.SetActive(true);
        Time.timeScale = 0;
        yield return null;
    }

    public void affTuto() {

        Tuto.SetActive(true);

    }
    public void ExitTuto() {
        Tuto.SetActive(false);
        Time.timeScale = 1;
    }
    // Start is called before the first frame update
    public void Start()
    {
        if (PlayerPrefs.GetString("do_tuto") == "true")
        {
            StartCoroutine(AffFistTuto());
        }
    }

}
