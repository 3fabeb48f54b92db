/*
 * Initialises and activates Google Play Games, starts sign-in and, ten seconds later, logs the
 * local user id whatever the sign-in outcome.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;


public class GooglePlayCo : MonoBehaviour
{
    IEnumerator LoadSignIn()
    {
        //attendre l'id du joueur
        yield return new WaitForSeconds(10);
        Debug.Log("come :     " + PlayGamesPlatform.Instance.localUser.id.ToString());
    }


    public void Start()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();

        PlayGamesPlatform.InitializeInstance(config);
        // Activate the Google Play Games platform
        PlayGamesPlatform.Activate();
        SignIn();
        StartCoroutine(LoadSignIn());

    }

    public void SignIn()
    {
        // The callback only logs, so nothing else here depends on sign-in succeeding.
        Social.localUser.Authenticate((bool sucess) =>
        {

            if (sucess)
            {
                Debug.Log("come :     " + PlayGamesPlatform.Instance.localUser.id.ToString());
            }
            else if (!sucess)
            {
                Debug.Log("FDP");
            }


        });
    }





}
