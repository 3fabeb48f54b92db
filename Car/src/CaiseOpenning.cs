/*
 * Runs the crate screen: buying a crate, opening one and revealing the reward. ClickOpen starts
 * OpenCrate only when HaveCrate.nb_crate is positive and the static onlyonceOpen gate is 1. On a
 * reply other than "nocrate", OpenCrate starts getItemInCrate, which rolls a car or boost id,
 * records it, reports it to the unlock endpoint and starts a seven-second card animation that then
 * restores the closed crate and the gate.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using System.Linq;

public class CaiseOpenning : MonoBehaviour
{
    int randomLuck;
    int randomCar;
    int randomBoost;
    private bool dejaunlock;
    private string retourData;

    public GameObject Effect_caise_opening, caisse_ferme, caisse_ouverte;
    public GameObject[] card_car;
    public GameObject[] card_boost;
    public GameObject CARD_main;
    public GameObject choose_canvas;
    /// <summary>
    /// Static gate for opening: 0 while an opening runs, otherwise 1. Start, both OpenCrate exits
    /// and both animations set it back to 1.
    /// </summary>
    public static int onlyonceOpen;
    /// <summary>
    /// Posts the user id to the reward endpoint. Unless a network error occurs, it adds one to the
    /// local HaveCrate.nb_crate whatever the reply says, then hides choose_canvas for one frame and
    /// shows it again.
    /// </summary>
    IEnumerator BuyCrate()
    {

        Debug.Log("purchassement !!!");

        WWWForm form = new WWWForm();
        form.AddField("id_user",GoogleID.IDuser);
        
        UnityWebRequest www = UnityWebRequest.Post("http://www.racing-server.example/HaveReward.php", form);

        yield return www.SendWebRequest();
        if (www.isNetworkError)
        {
            Debug.Log(" Send Datas Error " + www.error);
        }
        else
        {
       
            retourData = www.downloadHandler.text.Trim();
            Debug.Log(retourData);
            HaveCrate.nb_crate = HaveCrate.nb_crate + 1;
        }
        www.Dispose();
        choose_canvas.SetActive(false);
        yield return null;
        choose_canvas.SetActive(true);
        yield return null;


    }

    


    IEnumerator OpenCrate()
    {
        onlyonceOpen = 0;

        choose_canvas.SetActive(false);
        WWWForm form = new WWWForm();
        form.AddField("id_user", GoogleID.IDuser);

        UnityWebRequest www = UnityWebRequest.Post("http://www.racing-server.example/OpenCrate.php", form);

        yield return www.SendWebRequest();
        if (www.isNetworkError)
        {
            Debug.Log(" Send Datas Error " + www.error);
            choose_canvas.SetActive(true);
        }
        else
        {

            retourData = www.downloadHandler.text.Trim();
            Debug.Log(retourData);



            // Only the exact trimmed reply "nocrate" counts as no crate; any other text starts the
            // reward roll.
            if (retourData != "nocrate")
            {

                StartCoroutine(getItemInCrate());

            }
            else
            {
                www.Dispose();
                choose_canvas.SetActive(true);
                onlyonceOpen = 1;
                yield break;
            }
        }
        www.Dispose();
        // This wait sets the gate back to 1 after 5.1 s on its own timer; the animation started by
        // getItemInCrate sets it again when its seven seconds end.
        yield return new WaitForSeconds(5.1f);
        onlyonceOpen = 1;
        
        yield return null;



    }

    /// <summary>
    /// Rolls a reward locally, adds it to getDataItemListe, reports it and starts the reveal. It
    /// lowers HaveCrate.nb_crate by one once the request returns, whatever the result and before
    /// the animation ends.
    /// </summary>
    IEnumerator getItemInCrate()
    {

        dejaunlock = true;
        randomLuck = Random.Range(1,1000);

        // Random.Range with int bounds excludes the maximum, so randomLuck is 1..999; 333 of those
        // values are multiples of 3 and give a car, the rest a boost.
        if (randomLuck % 3 == 0) // car able or boost ?
        {

            int nb_car = 13;
            bool stop = false;

            // Up to 13 rolls look for a car id not in itemListeCar; if none is accepted, or the
            // list is empty so the scan never runs, the last roll is used.
            for (int i = 0; i < nb_car; i++)
            {
                // r % 13 gives 0..12 and 0 becomes 13, so randomCar is 1..13 and the id sent is
                // randomCar + 1, i.e. 2..14. Example: r = 27 gives 1, id 2.
                randomCar = (Random.Range(1,1000) % nb_car);
                if (randomCar == 0)
                    randomCar = nb_car;

                int indice = 0;
                foreach (string itemListeCar in getDataItemListe.itemListeCar)
                {
                    indice++;
                    // Ids 3 and 4 leave the scan without setting stop, so another roll follows.
                    if (randomCar+1 == 0 || randomCar+ 1 == 4 || randomCar+1 == 3)
                    {
                        break;
                    }
                    if (randomCar+1 == int.Parse(itemListeCar))
                    {
                        dejaunlock = true;

                        break;
                       
                    }
                    else
                        dejaunlock = false;

                    


                    // Reaching the last entry without a match means the id is not owned yet, so
                    // both loops end and this roll is kept.
                    if (indice == getDataItemListe.itemListeCar.Count)
                    {
                        stop = true;
                        break;
                    }
                }
                if (stop)
                    break;
            }

            getDataItemListe.itemListeCar.Add((randomCar + 1).ToString());
            WWWForm form = new WWWForm();
            form.AddField("id_user", GoogleID.IDuser);
            form.AddField("type", "car");
            form.AddField("id_ref", randomCar + 1);

            UnityWebRequest www = UnityWebRequest.Post("http://www.racing-server.example/unlockItem.php", form);

            yield return www.SendWebRequest();
            if (www.isNetworkError)
            {
                Debug.Log(" Send Datas Error " + www.error);
            }
            else
            {
                retourData = www.downloadHandler.text;
                Debug.Log(retourData);
            }
            www.Dispose();

            // card_car is indexed by randomCar, one less than the id, so it needs at least 14
            // elements.
            StartCoroutine(AnimationUnlockCar(randomCar));


        }
        else
        {
                                               

            int nb_boost = 23;
            bool fin = false;

            // Up to 20 rolls (j = 3..22), with the same acceptance rule as the car branch, checked
            // against itemListeBoost.
            for (int j = 3; j < nb_boost; j++)
            {
                // r % 23 gives 0..22; 1 and 2 become 4 and 5, and 0 becomes 23, so randomBoost is
                // 3..23 and the id sent is 4..24. Example: r = 47 gives 1, moved to 4, id 5.
                randomBoost = (Random.Range(1, 1000) % nb_boost);
                if (randomBoost == 1 || randomBoost == 2)// avoid boost not out in the game
                    randomBoost = randomBoost + 3;
                if (randomBoost == 0)// avoid 0 value
                    randomBoost = nb_boost;


                int indice = 0;
                foreach (string itemListeBoost in getDataItemListe.itemListeBoost)
                {
                    indice++;
                    if (randomBoost+1 == 0 || randomBoost+ 1 == 1 || randomBoost + 1 == 2)
                    {
                        break;
                    }
                    if (randomBoost+1 == int.Parse(itemListeBoost))
                    {
                        dejaunlock = true;

                        break;

                       
                    }
                    else
                          
                        dejaunlock = false;
                    Debug.Log("nb_boost" + getDataItemListe.itemListeBoost.Count + " , finforeach" + indice);



                    if (indice == getDataItemListe.itemListeBoost.Count)
                    {
                        fin = true;
                        break;
                    }

                    Debug.Log(randomBoost +"--"+ itemListeBoost + dejaunlock);


                }
                if (fin)
                    break;
            }

            getDataItemListe.itemListeBoost.Add((randomBoost + 1).ToString());

            

            WWWForm form = new WWWForm();
            form.AddField("id_user", GoogleID.IDuser);
            form.AddField("type", "boost");
            form.AddField("id_ref", randomBoost + 1);

            UnityWebRequest www = UnityWebRequest.Post("http://www.racing-server.example/unlockItem.php", form);

            yield return www.SendWebRequest();
            if (www.isNetworkError)
            {
                Debug.Log(" Send Datas Error " + www.error);
            }
            else
            {
                retourData = www.downloadHandler.text;
                Debug.Log(retourData);
            }
            www.Dispose();
            Debug.Log("ok_corout_fini");
         

           
            // card_boost is indexed by randomBoost, up to 23, so it needs at least 24 elements.
            StartCoroutine(AnimationUnlockBoost(randomBoost));


        }
        HaveCrate.nb_crate = HaveCrate.nb_crate - 1;
        yield return null;

        



    }

    /// <summary>
    /// Shows the effect, the open crate and the rolled card for seven seconds, then restores the
    /// closed crate, shows choose_canvas and reopens the gate; AnimationUnlockCar does the same
    /// with card_car.
    /// </summary>
    IEnumerator AnimationUnlockBoost(int randomBoost)
    {
        Effect_caise_opening.SetActive(true);
        caisse_ouverte.SetActive(true);
        caisse_ferme.SetActive(false);
        CARD_main.SetActive(true);
        card_boost[randomBoost].SetActive(true);

        yield return new WaitForSeconds(7);

        Effect_caise_opening.SetActive(false);
        caisse_ferme.SetActive(true);
        caisse_ouverte.SetActive(false);
        card_boost[randomBoost].SetActive(false);
        CARD_main.SetActive(false);
        choose_canvas.SetActive(true);
        onlyonceOpen = 1;
    }

    IEnumerator AnimationUnlockCar(int randomCar)
    {
        Effect_caise_opening.SetActive(true);
        caisse_ouverte.SetActive(true);
        caisse_ferme.SetActive(false);
        CARD_main.SetActive(true);
        card_car[randomCar].SetActive(true);

        yield return new WaitForSeconds(7);

        Effect_caise_opening.SetActive(false);
        caisse_ferme.SetActive(true);
        caisse_ouverte.SetActive(false);
        card_car[randomCar].SetActive(false);
        CARD_main.SetActive(false);
        choose_canvas.SetActive(true);
        onlyonceOpen = 1;
    }

    void Start()
    {
        Effect_caise_opening.SetActive(false);
        caisse_ferme.SetActive(true);
        caisse_ouverte.SetActive(false);
        CARD_main.SetActive(false);
        choose_canvas.SetActive(true);
        onlyonceOpen = 1;
    }

    public void clickBuy()
    {

        StartCoroutine(BuyCrate());

    }

    public void ClickOpen()
    {

        if (HaveCrate.nb_crate > 0 && onlyonceOpen == 1)
        {
            StartCoroutine(OpenCrate());
            
        }

    }
}
