/*
 * Handles the shop panel's purchase buttons. Each public handler stores its option in the static
 * chooseNumber (1 premium, 2 five crates, 3 ten crates) and starts a coroutine. The crate
 * coroutines post the user's id from GoogleID.IDuser to a server script. Once a reply arrives,
 * they show the success message for 3.5 seconds and then close both the message and the shop
 * panel. The premium option sends no request and only opens two panels.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class ShopPurchase : MonoBehaviour
{
    public GameObject Shop_panneau;
    public GameObject succes_message;
    public static int chooseNumber;
    public GameObject panneauLvL;
    public GameObject Premium;

    /// <summary>
    /// Opens panneauLvL first, then waits one frame plus 0.1 seconds before showing Premium, so the
    /// two panels appear in that order.
    /// </summary>
    IEnumerator ADSandCrate()
    {
        panneauLvL.SetActive(true);
        yield return null;
        yield return new WaitForSeconds(0.1f);
        Premium.SetActive(true);
        yield return null;
    }

    IEnumerator FiveCrate()
    {

        WWWForm form = new WWWForm();
        form.AddField("id_user", GoogleID.IDuser);
        UnityWebRequest www = UnityWebRequest.Post("http://www.game-backend.example/HaveFiveReward.php", form);
        yield return www.SendWebRequest();

        // Only a network-level failure is logged here; any reply that arrives, whatever its text,
        // takes the success branch.
        if (www.isNetworkError)
        {
            Debug.Log("Send Datas Error" + www.error);
        }
        else
        {
            string retourData = www.downloadHandler.text;
            Debug.Log(retourData);
            succes_message.SetActive(true);

            // The shop panel stays open behind the message and closes together with it.
            yield return new WaitForSeconds(3.5f);
            succes_message.SetActive(false);
            Shop_panneau.SetActive(false);
        }
        yield return null   ;
    }
    /// <summary>
    /// Same flow as FiveCrate, but it posts to the ten-reward script.
    /// </summary>
    IEnumerator TenCrate()
    {

        WWWForm form = new WWWForm();
        form.AddField("id_user", GoogleID.IDuser);
        UnityWebRequest www = UnityWebRequest.Post("http://www.game-backend.example/HaveTenReward.php", form);
        yield return www.SendWebRequest();

        if (www.isNetworkError)
        {
            Debug.Log("Send Datas Error" + www.error);
        }
        else
        {
            string retourData = www.downloadHandler.text;
            Debug.Log(retourData);
            succes_message.SetActive(true);

            yield return new WaitForSeconds(3.5f);
            succes_message.SetActive(false);
            Shop_panneau.SetActive(false);
        }
        yield return null   ;
    }

    public void AffPremium()
    {
        chooseNumber = 1;
        StartCoroutine(ADSandCrate());
        Debug.Log("buyads");
    }
  
    public void BuyFiveCrate()
    {
        chooseNumber = 2;
        StartCoroutine(FiveCrate());
        Debug.Log("5crate");
    }
    
    public void BuyTenCrate()
    {
        chooseNumber = 3;
        StartCoroutine(TenCrate());
        Debug.Log("10crate");
    }
    

    public void ExitShop()
    {
        Shop_panneau.SetActive(false);
    }


}
