/*
 * Signs the player in to Google Play Games once per run, then fetches their saved profile from the
 * game server and shows a success or failure panel. Start sets static guest defaults and missing
 * PlayerPrefs keys. On success, its authentication callback fills IDuser, pseudo and token and
 * then starts GetUserData. GetUserData parses the server reply into the static profile fields and,
 * for premium players, asks the server to renew once the subscription period has elapsed. Because
 * the profile lives in static fields guarded by created, later instances of the component reuse it
 * instead of signing in again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.SocialPlatforms;

public class GoogleID : MonoBehaviour
{
    //variables non sauvegardées
    public string retourData;
    //variables présentent dans la sauvegarde globale
    public static bool isAuthentified;
    public static string pseudo;
    public static string rank;
    /// <summary>
    /// True when the server replied noAccount, meaning the signed-in player has no stored profile
    /// yet.
    /// </summary>
    public static bool firstco;
    public static int nb_party;
    public GameObject loading_anim;
    public static string remove_ads;
    public Text affUserName = null;
    public static string IDuser = null;
    public GameObject fail;
    public GameObject congrat;
    public Texture2D profilPicture = null;
    /// <summary>
    /// Static, so it outlives any single instance; Start uses it so that only the first instance
    /// runs sign-in and default setup.
    /// </summary>
    public static bool created;
    /// <summary>
    /// Zero for none; GetUserData treats 1 as a 31-day period and 2 as a 7-day period before it
    /// requests renewal.
    /// </summary>
    public static int premium;
    public string premium_date;
    public static string token;
    public GameObject create_account;
    public GameObject afficher_choixgample;

    /// <summary>
    /// The fail panel is left active here, while the loading animation is hidden after two seconds.
    /// </summary>
    IEnumerator FailAuthentificationGoogle()
    {
        //Execute quand l'authentication fail
        fail.SetActive(true);
        yield return new WaitForSeconds(2);
        loading_anim.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Posts IDuser to the server and expects either noAccount or an underscore-separated record;
    /// each branch shows a panel for two seconds before hiding the loading animation.
    /// </summary>
    IEnumerator GetUserData()
    {
        ////////////recuperer les datas dans la db 
        WWWForm form = new WWWForm();
        form.AddField("id_user", IDuser);
        UnityWebRequest www = UnityWebRequest.Post("http://www.game-server.example/GetUserData.php", form);

        yield return www.SendWebRequest();

        // On a network or HTTP error, the profile fields keep their guest defaults or the values
        // set at sign-in.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log(" Send Datas Error " + www.error);
            fail.SetActive(true);
            yield return new WaitForSeconds(2);
            fail.SetActive(false);
            loading_anim.SetActive(false);
        }
        else
        {
            retourData = www.downloadHandler.text.Trim();
            Debug.Log(retourData);
            //user existe t'il?
            if (retourData == "noAccount")
            {
                firstco = true;
                affUserName.text = pseudo;
                congrat.SetActive(true);
                yield return new WaitForSeconds(2);
                congrat.SetActive(false);
                loading_anim.SetActive(false);
            }
            else
            {
                //l user existe , on recupere ses datas sauvegardé on affiche que c est bon et on affiche le nom du player
                firstco = false;
                // Field order of the reply is pseudo, rank, remove_ads, nb_party, premium and, for
                // premium players, a year-month-day start date; for example, Racer_3_0_12_0 gives
                // pseudo Racer, rank 3, nb_party 12 and premium 0.
                pseudo = retourData.Split('_')[0];
                rank = retourData.Split('_')[1];
                remove_ads = retourData.Split('_')[2];
                nb_party = int.Parse(retourData.Split('_')[3]);
                premium = int.Parse(retourData.Split('_')[4]);
                affUserName.text = pseudo;
                congrat.SetActive(true);
                if (premium == 1)
                {

                    premium_date = retourData.Split('_')[5];
                    int year_p = int.Parse(premium_date.Split('-')[0]);
                    int month_p = int.Parse(premium_date.Split('-')[1]);
                    int day_p = int.Parse(premium_date.Split('-')[2]);
                    System.DateTime deb = new System.DateTime(year_p, month_p, day_p);
                    Debug.Log("now" + System.DateTime.Now + " deb" + deb);
                    System.TimeSpan Diff = System.DateTime.Now - deb;
                    Debug.Log(Diff);
                    int ecart_jour;
                    // TimeSpan.ToString writes whole days followed by a dot only once at least one
                    // day has passed, so a dot in the first five characters yields the day count:
                    // 12.03:04:05 gives 12, while 03:04:05.123, under a day, has no dot there and
                    // gives 0.
                    if (Diff.ToString().Substring(0, 5).Contains("."))
                    {
                        ecart_jour = int.Parse(Diff.ToString().Split('.')[0]);
                    }
                    else
                    {
                        ecart_jour = 0;
                    }

                    // After 31 or more days, the server is asked to renew for a month; a reply
                    // also sets the trial preference to desactive.
                    if (ecart_jour >= 31) //1 mois
                    {
                        //on renouvelle pour un autre mois si possible

                        //ajout datas
                        WWWForm form2 = new WWWForm();
                        form2.AddField("id_user", IDuser);
                        form2.AddField("renouvellement", "true");
                        UnityWebRequest renouvellement = UnityWebRequest.Post("http://www.game-server.example/Check_premium_update.php", form2);

                        yield return renouvellement.SendWebRequest();

                        if (renouvellement.isNetworkError)
                        {
                            Debug.Log(" Send Datas Error " + renouvellement.error);
                        }
                        else
                        {
                            retourData = renouvellement.downloadHandler.text.Trim();
                            PlayerPrefs.SetString("trial", "desactive");
                            Debug.Log(retourData);
                        }
                    }

                }
                // Same day-count calculation as for premium 1, but with a 7-day period and
                // renouvellement sent as false.
                if (premium == 2)
                {
                    premium_date = retourData.Split('_')[5];
                    int year_p = int.Parse(premium_date.Split('-')[0]);
                    int month_p = int.Parse(premium_date.Split('-')[1]);
                    int day_p = int.Parse(premium_date.Split('-')[2]);
                    System.DateTime deb = new System.DateTime(year_p, month_p, day_p);
                    Debug.Log("now" + System.DateTime.Now + " deb" + deb);
                    System.TimeSpan Diff = System.DateTime.Now - deb;
                    Debug.Log(Diff);
                    int ecart_jour;
                    if (Diff.ToString().Substring(0, 5).Contains("."))
                    {
                        ecart_jour = int.Parse(Diff.ToString().Split('.')[0]);
                    }
                    else
                    {
                        ecart_jour = 0;
                    }
                    Debug.Log(ecart_jour);
                    if (ecart_jour >= 7)
                    {
                        //on renouvelle pour une semaine 
                        WWWForm form1 = new WWWForm();
                        form1.AddField("id_user", IDuser);
                        form1.AddField("renouvellement", "false");
                        UnityWebRequest renouvellement = UnityWebRequest.Post("http://www.game-server.example/Check_premium_update.php", form1);

                        yield return renouvellement.SendWebRequest();

                        if (renouvellement.isNetworkError)
                        {
                            Debug.Log(" Send Datas Error " + renouvellement.error);
                        }
                        else
                        {
                            retourData = renouvellement.downloadHandler.text.Trim();
                            PlayerPrefs.SetString("trial", "desactive");
                            Debug.Log(retourData);
                        }
                    }

                }

                // Any renewal request finishes before this wait, so the congratulation panel stays
                // up two seconds after the last request.
                yield return new WaitForSeconds(2);
                congrat.SetActive(false);
                loading_anim.SetActive(false);
                Debug.Log(nb_party);
            }
        }
        // Releases the profile request after every branch has finished reading its response.
        www.Dispose();
    }

    // Start is called before the first frame update
    public void Start()
    {
        /////mets a chaque fois a jour les datas du joueurs 
        if (!created)
        {
            // Set first, so a Start on any later instance takes the else branch and skips sign-in.
            created = true;
            loading_anim.SetActive(true);
            // Guest values stay in use unless sign-in and the server lookup replace them.
            isAuthentified = false;
            firstco = false;
            pseudo = "test";
            pseudo = "Guest Player";
            nb_party = 31;
            rank = "0";
            remove_ads = "0";
            IDuser = "1000";
            Debug.Log("instance google");
            premium = 0;



            //authentification google

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            // recommended for debugging:
            PlayGamesPlatform.DebugLogEnabled = true;
            // Activate the Google Play Games platform
            PlayGamesPlatform.Activate();
            // Authenticate reports its result asynchronously through this callback, and the
            // identity fields are filled only on success.
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    //regarder si le joueur existe dans la base de données
                    Debug.Log("me Authentication successful");
                    // IDuser must be set before StartCoroutine, because GetUserData builds its
                    // form before its first yield.
                    IDuser = PlayGamesPlatform.Instance.localUser.id.ToString();
                    pseudo = PlayGamesPlatform.Instance.localUser.userName.ToString();
                    token = PlayGamesPlatform.Instance.GetIdToken();
                    StartCoroutine(GetUserData());
                    isAuthentified = true;
                }
                else
                {


                    isAuthentified = false;
                    StartCoroutine(FailAuthentificationGoogle());

                    Debug.Log("Authentication failed");
                }
            });
            //player prefs
            if (!PlayerPrefs.HasKey("skincar"))
            {
                PlayerPrefs.SetString("skincar", "skincar1");
            }
            if (!PlayerPrefs.HasKey("BoostEffect"))
            {
                PlayerPrefs.SetString("BoostEffect", "1");
            }
            if (!PlayerPrefs.HasKey("Player_car"))
            {
                PlayerPrefs.SetString("Player_car", "skincar1");
            }
            if (!PlayerPrefs.HasKey("do_tuto"))
            {
                PlayerPrefs.SetString("do_tuto", "true");

            }
            if (!PlayerPrefs.HasKey("unlock_lvl"))
            {
                PlayerPrefs.SetInt("unlock_lvl", 1);

            }
            if (!PlayerPrefs.HasKey("gameplay_mode"))
            {
                PlayerPrefs.SetString("gameplay_mode", "normal");

            }
            // These two are reset on every first launch of the run, unlike the defaults above.
            PlayerPrefs.SetString("do_training", "false");
            PlayerPrefs.SetString("env_number", "1");


        }
        else
        {
            loading_anim.SetActive(false);
            // On later loads, the gameplay choice panel appears only for a player with zero
            // parties whose do_tuto preference is false.
            if (nb_party == 0 && PlayerPrefs.GetString("do_tuto") == "false")
            {
                afficher_choixgample.SetActive(true);

            }
        }




    }
}
