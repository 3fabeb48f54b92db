/*
 * Runs the circuit picker. Buttons set static left and right flags, and each FixedUpdate consumes
 * them. It moves a 1-based lvlnumber around the AllLvl carousel with wraparound, shows the
 * matching level object, updates the label and saves the name under map_name. The same step shows
 * a padlock past the saved unlock_lvl and a premium panel beyond circuit 25 when GoogleID.premium
 * is 0. It also shows one of four difficulty badges. ClickValid then sets solo mode and loads
 * LoadParty.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class choose_circuit : MonoBehaviour
{
    public static bool clickgauche;
    public static bool clickdroit;
    public int lvlnumber;
    public GameObject[] AllLvl;
    public GameObject CanvasLvl;

    public Text circuit_number;

    public bool clickvalid;

    public GameObject googleID;

    public GameObject[] difficulty;

    public GameObject Cadena;

    public GameObject bouton_ok;
    public GameObject premium_panneau;

    /// <summary>
    /// Static. Start uses it as its loop counter, so afterwards it equals AllLvl.Length when the
    /// array is not empty.
    /// </summary>
    public static int i;

    public void ClickGauche()
    {
        clickgauche = true;
    }

    public void ClickDroit()
    {
        clickdroit = true;
    }

    public void ClickExit()
    {
        CanvasLvl.SetActive(false);
    }

    /// <summary>
    /// DontDestroyOnLoad keeps googleID alive into LoadParty. Unity applies this only to root
    /// objects.
    /// </summary>
    public void ClickValid()

    {
        Debug.Log("clickvalid");
        PlayerPrefs.SetString("mode_jeu", "solo");

        CanvasLvl.SetActive(false);

        DontDestroyOnLoad(googleID);

        SceneManager.LoadScene("LoadParty");
    }

    public void Start()
    {
        // The loop starts at 1, leaving AllLvl[0] as it is. lvlnumber 1 maps to AllLvl[0].
        for (i = 1; i < AllLvl.Length; i++)
        {
            AllLvl[i].SetActive(false);
        }

        lvlnumber = 1;
        clickvalid = false;
        
        PlayerPrefs.SetString("map_name", "circuit1");
        
        difficulty[0].SetActive(true);

        Cadena.SetActive(false);
        bouton_ok.SetActive(true);

        premium_panneau.SetActive(false);
    }

    public void FixedUpdate()
    {
        // GetInt returns 0 when unlock_lvl is unset, and then every circuit shows the padlock.
        // With unlock_lvl 3, circuits 4 and up are locked.
        if (lvlnumber > PlayerPrefs.GetInt("unlock_lvl"))
        {
            Cadena.SetActive(true);
            bouton_ok.SetActive(false);
        }

        else
        {
            Cadena.SetActive(false);
            bouton_ok.SetActive(true);
        } 
        
        if (clickgauche)
        {
            Debug.Log(lvlnumber);
            // The flag is cleared before acting, so each click moves one step.
            clickgauche = false;

            if (lvlnumber > 1)
            {
                // Index lvlnumber - 1 is the shown object: hide it, step, then show the new one.
                AllLvl[lvlnumber - 1].SetActive(false);
                lvlnumber--;
                AllLvl[lvlnumber - 1].SetActive(true);
                circuit_number.text = "circuit " + lvlnumber.ToString();

                String mapname = "circuit" + lvlnumber;

                PlayerPrefs.SetString("map_name", mapname);

                if (lvlnumber > 25 && GoogleID.premium == 0)
                {
                    premium_panneau.SetActive(true);
                }
                else
                {
                    premium_panneau.SetActive(false);
                }
            }

            else
            {
                // Left from circuit 1 wraps to the last one, AllLvl.Length.
                AllLvl[lvlnumber - 1].SetActive(false);
                lvlnumber = AllLvl.Length;
                AllLvl[lvlnumber - 1].SetActive(true);
                circuit_number.text = "circuit " + lvlnumber.ToString();

                String mapname = "circuit" + lvlnumber;

                PlayerPrefs.SetString("map_name", mapname);

                if (lvlnumber > 25 && GoogleID.premium == 0)
                {
                    premium_panneau.SetActive(true);
                }
            }
        }

        if (clickdroit)
        {
            Debug.Log("droit" + lvlnumber + "Length" + AllLvl.Length);
            clickdroit = false;

            // Below the last circuit the move is a plain increment. With 30 circuits, right from
            // 30 wraps to 1.
            if (lvlnumber < AllLvl.Length)
            {
                AllLvl[lvlnumber - 1].SetActive(false);
                lvlnumber++;

                if (lvlnumber == AllLvl.Length + 2)
                {
                    lvlnumber = 1;
                }

                AllLvl[lvlnumber - 1].SetActive(true);
                circuit_number.text = "circuit " + lvlnumber.ToString();

                String mapname = "circuit" + lvlnumber;

                PlayerPrefs.SetString("map_name", mapname);

                if (lvlnumber > 25 && GoogleID.premium == 0)
                {
                    premium_panneau.SetActive(true);
                }
                else
                {
                    premium_panneau.SetActive(false);
                }
            }

            else
            {
                // The wrap lands on circuit 1, which is at most 25, so the premium panel is
                // hidden.
                AllLvl[lvlnumber - 1].SetActive(false);
                lvlnumber = 1;
                AllLvl[lvlnumber - 1].SetActive(true);
                circuit_number.text = "circuit " + lvlnumber.ToString();

                String mapname = "circuit" + lvlnumber;

                PlayerPrefs.SetString("map_name", mapname);
                premium_panneau.SetActive(false);
            }
        }
        
        // Badges by circuit: 1 to 6 badge 0, 7 to 14 badge 1, 15 to 21 badge 2, and 22 or more
        // badge 3. Circuit 15 shows badge 2. Needs four difficulty entries.
        if (lvlnumber >= 1 && lvlnumber < 7)
        {
            difficulty[0].SetActive(true);
            difficulty[1].SetActive(false);
            difficulty[2].SetActive(false);
            difficulty[3].SetActive(false);
        }
        
        if (lvlnumber >= 7 && lvlnumber < 15)
        {
            difficulty[0].SetActive(false);
            difficulty[1].SetActive(true);
            difficulty[2].SetActive(false);
            difficulty[3].SetActive(false);
        }
        
        if (lvlnumber >= 15 && lvlnumber < 22)
        {
            difficulty[0].SetActive(false);
            difficulty[1].SetActive(false);
            difficulty[2].SetActive(true);
            difficulty[3].SetActive(false);
        }
        
        if (lvlnumber >= 22)
        {
            difficulty[0].SetActive(false);
            difficulty[1].SetActive(false);
            difficulty[2].SetActive(false);
            difficulty[3].SetActive(true);
        }
    }
}
