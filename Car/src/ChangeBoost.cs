/*
 * Runs a boost picker. Update reads the static flags on SelectBoost and steps the shared index i
 * through the tagged BoostEffect objects. After each step, ChangeBoostItem sets the rarity badge,
 * the price text and whether the unlock button shows. When an unlock is asked for, UnlockBoost
 * adds the boost to getDataItemListe.itemListeBoost and posts the user id, the type and the
 * 1-based boost number to the server.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class ChangeBoost : MonoBehaviour
{
    /// <summary>
    /// Filled in Start with the active objects tagged BoostEffect. Only the one at index i is left
    /// active.
    /// </summary>
    public GameObject[] BoostEffect;
    private int j;
    /// <summary>
    /// Static, so every instance and other classes share this 0-based index. The server and the
    /// owned list use i + 1.
    /// </summary>
    public static int i;
    public GameObject unlock_boost;
    /// <summary>
    /// Four rarity badges, indexes 0 to 3. Start and ChangeBoostItem each set all four, so exactly
    /// one of them stays active.
    /// </summary>
    public GameObject[] rarete;
    public string retourData;

    public float prix_objet;
    public Text prix_boost;
    public GameObject isSelected;

    public GameObject rare;
    public GameObject legendaire;
    public GameObject epique;

    public void Unlock()
    {
        StartCoroutine(UnlockBoost());
    }

    /// <summary>
    /// The form captures i when the coroutine starts. The boost number is added to the local owned
    /// list before the request goes out, so the list shows it as owned even if the request fails.
    /// </summary>
    public IEnumerator UnlockBoost()
    {
        WWWForm form = new WWWForm();
        form.AddField("id_user", GoogleID.IDuser);
        form.AddField("type", "boost");
        form.AddField("id_ref", i + 1);

        Debug.Log("unlock" + (i + 1));

        getDataItemListe.itemListeBoost.Add((i+1).ToString());

        UnityWebRequest www = UnityWebRequest.Post(
            "http://www.game-backend.example/unlockItem.php",
            form);

        // The coroutine waits here for the reply. i may change meanwhile, but the form already
        // holds the earlier value.
        yield return www.SendWebRequest();

        // Only transport failures land here. An HTTP error status still reaches the else branch,
        // and its body is logged.
        if (www.isNetworkError)
        {
            Debug.Log(" Send Datas Error " + www.error);
        }
        else
        {
            retourData = (www.downloadHandler.text);

            Debug.Log(retourData);

            // On a reply, the three rarity banners are hidden. The unlock button is hidden below
            // whether or not the request worked.
            rare.SetActive(false);
            legendaire.SetActive(false);
            epique.SetActive(false);
        }

        unlock_boost.SetActive(false);
    }

    /// <summary>
    /// The parameter i shadows the static field, and Update passes the field's new value. The
    /// selected marker shows when i + 1 equals the number saved under BoostEffect, which must parse
    /// as an integer or int.Parse throws.
    /// </summary>
    private IEnumerator ChangeBoostItem(int i)
    {
       
        if (i + 1 == int.Parse(PlayerPrefs.GetString("BoostEffect")))
        {
            isSelected.SetActive(true);
        }
        else
        {
            isSelected.SetActive(false);
        } 
        
        Debug.Log(i);
        
        // Bands by 0-based index: 0 to 2 cost 0 and hide the unlock button. 3 to 6 cost 1.99 with
        // the rare banner. 7 to 14 and 16 cost 2.99 with the legendary banner. Any other index
        // costs 3.99 with the epic banner, so i = 15 gives 3.99.
        if (i == 0 || i == 1 || i == 2)
        {
            rarete[3].SetActive(false);
            rarete[2].SetActive(false);
            rarete[1].SetActive(false);
            rarete[0].SetActive(true);

            prix_objet = 0f;

            unlock_boost.SetActive(false);
        }

        else
        {
            Debug.Log("else");
            if (i == 3 || i == 4 || i == 5 || i == 6)
            {
                rarete[3].SetActive(false);
                rarete[2].SetActive(false);
                rarete[1].SetActive(true);
                rarete[0].SetActive(false);

                prix_objet = 1.99f;

                unlock_boost.SetActive(true);

                rare.SetActive(true);
                legendaire.SetActive(false);
                epique.SetActive(false);
            }

            else if (i == 7 || i == 8 || i == 9 || i == 10 || i == 11 || i == 12 || i == 13 || i == 14
                     || i == 16)
            {
                rarete[3].SetActive(false);
                rarete[2].SetActive(true);
                rarete[1].SetActive(false);
                rarete[0].SetActive(false);

                prix_objet = 2.99f;

                unlock_boost.SetActive(true);

                rare.SetActive(false);
                legendaire.SetActive(true);
                epique.SetActive(false);
            }

            else
            {
                rarete[3].SetActive(true);
                rarete[2].SetActive(false);
                rarete[1].SetActive(false);
                rarete[0].SetActive(false);

                prix_objet = 3.99f;

                unlock_boost.SetActive(true);


                rare.SetActive(false);
                legendaire.SetActive(false);
                epique.SetActive(true);
            }
          

            if (getDataItemListe.itemListeBoost.Count == 0)
            {
                unlock_boost.SetActive(true);
            }

            // Net effect: the button is hidden when the list holds i + 1 and shown otherwise. A
            // match hides it and breaks out, so later entries cannot show it again. For i = 4 and
            // the list {"2","5"}, "2" shows the button, then "5" hides it and the loop stops.
            // Every entry must parse as an integer.
            foreach (string boost in getDataItemListe.itemListeBoost)
            {
                Debug.Log(((i + 1) + "-----" + boost));

                if (((i + 1) == int.Parse(boost)) == true)
                {
                    {
                        unlock_boost.SetActive(false);

                        break;
                    }
                }
                else
                {
                    unlock_boost.SetActive(true);
                }
            }
            
     
        }

        // ToString uses the current culture, so 1.99 may show as "1,99€". The free band shows
        // "0€".
        prix_boost.text = prix_objet.ToString() + "€";

        yield return null;
    }

    private void Awake()
    {
        isSelected.SetActive(false);
    }

    /// <summary>
    /// Needs at least one object tagged BoostEffect and at least four rarete entries, or the
    /// indexing below throws.
    /// </summary>
    private void Start()
    {
        i = 0;
        BoostEffect = GameObject.FindGameObjectsWithTag("BoostEffect");

        Debug.Log(BoostEffect.Length);

        for (j = 0; j < BoostEffect.Length; j++)
        {
            BoostEffect[j].SetActive(false);
        }

        BoostEffect[0].SetActive(true);

        Debug.Log(rarete.Length);
        rarete[0].SetActive(true);

        rarete[2].SetActive(false);
        rarete[1].SetActive(false);
        rarete[3].SetActive(false);

        unlock_boost.SetActive(false);
    }


    // Update is called once per frame
    public void Update()
    {
        // Each flag moves the index one step and is then cleared. At either end the move is
        // refused, and that flag stays set.
        if (SelectBoost.selectboostplus && i < BoostEffect.Length - 1)
        {
            BoostEffect[i].SetActive(false);
            i += 1;

            BoostEffect[i].SetActive(true);

            StartCoroutine(ChangeBoostItem(i));
            SelectBoost.selectboostplus = false;
        }

        if (SelectBoost.selectboostmoins && i > 0)
        {
            BoostEffect[i].SetActive(false);
            i -= 1;

            BoostEffect[i].SetActive(true);

            StartCoroutine(ChangeBoostItem(i));
            SelectBoost.selectboostmoins = false;
        }

        // Unlock requests also arrive through this flag. It is cleared right after the coroutine
        // starts, so each setting sends one request.
        if (SelectBoost.unlock_boost == true)
        {
            StartCoroutine(UnlockBoost());
            SelectBoost.unlock_boost = false;
        }
    }
}
