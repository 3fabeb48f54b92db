/*
 * Runs the garage screen, where left and right step through fourteen car skins. Once the turn
 * animation is under way, each step hides the current skin, shows its neighbour and updates the
 * rarity badges, price and unlock button. The browsed car is kept in PlayerPrefs "pre_Player_car"
 * as a 1-based number, and SelectPref copies it into "Player_car" as "skincar" plus that number.
 * UnlockCar records the browsed car as owned in the shared getDataItemListe list and posts the
 * unlock to the server.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
public class garageScript : MonoBehaviour
{
    /// <summary>
    /// Static, 0-based index into skinCar, kept between 0 and 13; the saved car numbers are IDCar +
    /// 1.
    /// </summary>
    public static int IDCar;
    public GameObject supportgarage;
    public static bool rotategauche;
    public static bool rotatedroite;
    public GameObject carcubefly;
    public Animator anim;
    public float tempsanim;
    public string[] carname;
    public bool[] carbool;
    public int i;

    public int onlyone;

    public string car_name;
    public bool selectprefclick;

    public GameObject[] skinCar;

    private bool increment;
    /// <summary>
    /// True while a turn is running; left and right ignore presses until StopAnimation clears it.
    /// </summary>
    private bool animplay;
    public int carID;
    public GameObject[] rarete;
    public float prix_objet;

    public GameObject unlock_car;


    public string retourData;

    public bool clickunlock;
    public Text prix_car;

    public GameObject isSelected;

    public GameObject likeuslock;
    public GameObject rare;
    public GameObject legendaire;
    public GameObject epique;

    /// <summary>
    /// The car is added to the owned list before the request is sent, so it counts as owned locally
    /// whatever the server replies. The tagged unlock_car object is hidden on both outcomes, the
    /// rarity badges only on a reply without a network error.
    /// </summary>
    public IEnumerator UnlockCar()
    {
        Debug.Log("unlockcar");
        carID = int.Parse(PlayerPrefs.GetString("pre_Player_car"));
        WWWForm form = new WWWForm();
        form.AddField("id_user", GoogleID.IDuser);
        form.AddField("type", "car");
        form.AddField("id_ref", carID);
        Debug.Log("unlock" + carID);
        getDataItemListe.itemListeCar.Add((carID).ToString());


        UnityWebRequest www = UnityWebRequest.Post("http://www.racing-game.example/unlockItem.php", form);


        yield return www.SendWebRequest();
        if (www.isNetworkError)
        {
            Debug.Log(" Send Datas Error " + www.error);
        }
        else
        {
            retourData = www.downloadHandler.text;
            Debug.Log(retourData);


            rare.SetActive(false);
            legendaire.SetActive(false);
            epique.SetActive(false);

        }

        GameObject.FindGameObjectWithTag("unlock_car").SetActive(false);

        yield return null;
    }



    /// <summary>
    /// Half a second into the turn it moves IDCar one step and refreshes the garage panel; half a
    /// second later it stops the animation and re-enables input. right sets increment and left does
    /// not, and increment is cleared after each step, so a turn goes down unless right asked for
    /// up.
    /// </summary>
    private IEnumerator StopAnimation(float time, int i)
    {

        yield return new WaitForSeconds(0.5f);
        anim = GetComponent<Animator>();

        if (increment)
        {

            skinCar[IDCar].SetActive(false);

            IDCar++;

            // Because the index is clamped, pressing right on skin 13 hides and re-shows the same
            // skin.
            if (IDCar > 13)
            {

                IDCar = 13;
            }


            skinCar[IDCar].SetActive(true);

        }
        else
        {
            skinCar[IDCar].SetActive(false);

            IDCar--;

            if (IDCar < 0)
            {

                IDCar = 0;

            }

            skinCar[IDCar].SetActive(true);

        }
        increment = false;


        PlayerPrefs.SetString("pre_Player_car", ((IDCar + 1).ToString()));
        Debug.Log(IDCar);
        // Player_car holds "skincar" plus a number, so splitting on 'r' leaves the number:
        // "skincar7" gives "7", which matches IDCar 6.
        if ((IDCar + 1).ToString() == PlayerPrefs.GetString("Player_car").Split('r')[1])
        { isSelected.SetActive(true); }
        else
        { isSelected.SetActive(false); }

        // Indexes 0, 2 and 3 are free, at price 0 with no unlock button. Index 2 also shows the
        // like-us lock until the "Like_us_car" key exists.
        if (IDCar == 0 || IDCar == 2 || IDCar == 3)
        {
            rarete[0].SetActive(true);
            rarete[2].SetActive(false);
            rarete[1].SetActive(false);
            rarete[3].SetActive(false);
            prix_objet = 0;

            unlock_car.SetActive(false);


            if (IDCar == 2 && !PlayerPrefs.HasKey("Like_us_car"))
            {
                likeuslock.SetActive(true);
                Debug.Log("like_us");
            }
            else
            {
                likeuslock.SetActive(false);
            }


        }
        else
        {

            likeuslock.SetActive(false);


            // Paid tiers: indexes 1, 5 and 11 use rarete[1] at 2.49; 4, 6, 8 and 10 use rarete[2]
            // at 3.49; 7, 9, 12 and 13 use rarete[3] at 4.99.
            if (IDCar == 1 || IDCar == 5 || IDCar == 11)
            {
                rarete[0].SetActive(false);
                rarete[1].SetActive(true);
                rarete[2].SetActive(false);
                rarete[3].SetActive(false);
                prix_objet = 2.49f;
                unlock_car.SetActive(true);
                legendaire.SetActive(false);
                epique.SetActive(false);
                rare.SetActive(true);
            }

            if (IDCar == 4 || IDCar == 6 || IDCar == 8 || IDCar == 10)

            {
                rarete[0].SetActive(false);
                rarete[1].SetActive(false);
                rarete[2].SetActive(true);
                rarete[3].SetActive(false);
                prix_objet = 3.49f;
                unlock_car.SetActive(true);
                rare.SetActive(false);
                legendaire.SetActive(true);
                epique.SetActive(false);

            }

            if (IDCar == 7 || IDCar == 9 || IDCar == 12 || IDCar == 13)
            {
                rarete[0].SetActive(false);
                rarete[2].SetActive(false);
                rarete[1].SetActive(false);
                rarete[3].SetActive(true);
                prix_objet = 4.99f;
                unlock_car.SetActive(true);
                rare.SetActive(false);
                legendaire.SetActive(false);
                epique.SetActive(true);


            }


            // The unlock button stays visible unless the owned list holds IDCar + 1; with IDCar 4
            // it looks for "5". On a match the loop breaks, so an earlier mismatch cannot re-show
            // the button.
            if (getDataItemListe.itemListeCar.Count == 0)
            {
                unlock_car.SetActive(true);
            }

            foreach (string idCar in getDataItemListe.itemListeCar)
            {
                if (IDCar + 1 == int.Parse(idCar))
                {
                    unlock_car.SetActive(false);
                    break;
                }
                else
                { unlock_car.SetActive(true); }
            }


        }
        // The price is formatted with the device culture's number format before the euro sign.
        prix_car.text = prix_objet.ToString() + "€";


        yield return new WaitForSeconds(0.5f);
        anim.SetBool("turnLeft", false);
        anim.SetBool("turnRight", false);

        onlyone = 1;
        animplay = false;


        yield return IDCar;
    }


    public void unlock()
    { Debug.Log("unlockcarfonc");
        StartCoroutine(UnlockCar());
        clickunlock = true; }







    void Awake()
    {
        // isSelected starts hidden; Start shows it again when the saved car is number 1, which
        // matches IDCar 0.
        isSelected.SetActive(false);
    }
    void Start()
    {


        // The opening state matches car index 0: free tier, no unlock button and no like-us lock.
        IDCar = 0;
        Screen.orientation = ScreenOrientation.LandscapeLeft;

        supportgarage = GameObject.FindGameObjectWithTag("supportgarage");
        rotatedroite = false;
        rotategauche = false;
        carcubefly = GameObject.FindGameObjectWithTag("carcubefly");
        anim = GetComponent<Animator>();

        tempsanim = 0;
        carname = new string[] { "skincar1", "skincar2", "skincar3", "skincar4", "skincar5", "skincar6", "skincar7", "skincar8", "skincar9", "skincar10", "skincar11", "skincar12", "skincar13", "skincar14" };
        carbool = new bool[14];

        i = 0;

        rarete[0].SetActive(true);
        rarete[1].SetActive(false);
        rarete[2].SetActive(false);
        rarete[3].SetActive(false);
        unlock_car.SetActive(false);

        likeuslock.SetActive(false);

        if (PlayerPrefs.GetString("Player_car").Split('r')[1] == "1")
        {
            isSelected.SetActive(true);
        }
    }


    public void left()
    {
        if (animplay)
        {
            return;
        }
        animplay = true;
        anim = GetComponent<Animator>();
        tempsanim = 0;
        rotategauche = true;
        anim.SetBool("turnLeft", true);
        anim.SetBool("turnRight", false);
        StartCoroutine(StopAnimation(1.3f, i));

    }

    public void right()
    {
        if (animplay)
        {

            return;

        }
        animplay = true;

        increment = true;
        anim = GetComponent<Animator>();
        rotatedroite = true;
        tempsanim = 0;
        anim.SetBool("turnRight", true);
        anim.SetBool("turnLeft", false);
        StartCoroutine(StopAnimation(1.0f, i));



    }

    public void SelectPref(int IDCar)
    {
        // The selection comes from pre_Player_car, which StopAnimation keeps in step with the car
        // on display.
        PlayerPrefs.SetString("Player_car", ("skincar" + PlayerPrefs.GetString("pre_Player_car")));


        Debug.Log("select" + PlayerPrefs.GetString("Player_car"));

        selectprefclick = true;
        isSelected.SetActive(true);

    }

    /// <summary>
    /// Puts the car tagged carname[i - 1] onto the support, 0.15 below its position, and lifts
    /// carname[i] 500 units above it, out of view. i must be 1 to 13.
    /// </summary>
    public void AnimationGauche(int i)
    {
        GameObject.FindGameObjectWithTag(carname[i - 1]).transform.position = new Vector3(supportgarage.transform.position.x, supportgarage.transform.position.y - 0.15f, supportgarage.transform.position.z); ;
        GameObject.FindGameObjectWithTag(carname[i]).transform.position = new Vector3(supportgarage.transform.position.x, supportgarage.transform.position.y + 500, supportgarage.transform.position.z);




    }

    /// <summary>
    /// Mirror of AnimationGauche: AnimationDroite(3) brings "skincar5" onto the support and lifts
    /// "skincar4". i must be 0 to 12.
    /// </summary>
    public void AnimationDroite(int i)
    {


        GameObject.FindGameObjectWithTag(carname[i + 1]).transform.position = new Vector3(supportgarage.transform.position.x, supportgarage.transform.position.y - 0.15f, supportgarage.transform.position.z);

        GameObject.FindGameObjectWithTag(carname[i]).transform.position = new Vector3(supportgarage.transform.position.x, supportgarage.transform.position.y + 500, supportgarage.transform.position.z);





    }

}
