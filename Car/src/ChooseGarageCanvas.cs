/*
 * Tracks the open garage tab in three static flags that other code can read. After Start or any
 * car, boost or chest choice, exactly one flag is true, and the car support effect shows only on
 * the car tab. Choosing color only logs and leaves the flags unchanged.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChooseGarageCanvas : MonoBehaviour
{
    public static bool clickcar;
    public static bool clickboost;
    public static bool clickcoffre;

    public GameObject car_support_effect;

    public GameObject googleID;

    // Start is called before the first frame update
    public void Start()
    {
        clickcar = true;
        clickboost = false;
        clickcoffre = false;

        googleID = GameObject.FindGameObjectWithTag("UserDatas");
    }

    public void chooseCar()
    {
        clickcar = true;
        clickboost = false;
        clickcoffre = false;
        
        Debug.Log("clickcar");

        car_support_effect.SetActive(true);
    }

    public void chooseBoost()
    {
        clickcar = false;
        clickboost = true;
        clickcoffre = false;
        
        Debug.Log("clickboost");

        car_support_effect.SetActive(false);
    }

    public void chooseColor()
    {
        Debug.Log("clickcolor");
    }
    
    public void chooseCoffre()
    {
        clickcar = false;
        clickboost = false;
        clickcoffre = true;
        
        Debug.Log("clickcoffre");

        car_support_effect.SetActive(false);
    }

    public void ExitGarage()
    {
        // Destroys the UserDatas object found in Start, then leaves for the main scene.
        Destroy(googleID);

        SceneManager.LoadScene("main");
    }
}
