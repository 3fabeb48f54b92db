/*
 * Fetches the items the user owns from the server once and keeps them in four static lists that
 * other scenes read; the garage, for example, checks owned car numbers against them. The reply is
 * parsed as JSON into AllItemListe, and its car and boost arrays are copied into the lists as
 * strings.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;


public class getDataItemListe : MonoBehaviour
{

    public static ArrayList itemListeCar;
    public static ArrayList itemListeBoost;
    public static ArrayList itemListeWheel;
    public static ArrayList itemListeSkin;



    IEnumerator GetAllItemForUser()
    {
        WWWForm form = new WWWForm();
        form.AddField("id_user", GoogleID.IDuser);

        UnityWebRequest www = UnityWebRequest.Post("http://www.racing-game.example/getItemList.php", form);


        yield return www.SendWebRequest();
        // This request also rejects HTTP error statuses; in that case nothing is added and the
        // lists stay empty.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log("Send Datas Error" + www.error);
        }
        else
        {
            string retourData = www.downloadHandler.text;
            Debug.Log(retourData);

            // JsonUtility matches the reply's keys to the AllCar, AllBoost, AllWheel and AllSkin
            // field names, and it needs the class to be Serializable.
            AllItemListe AllItem = JsonUtility.FromJson<AllItemListe>(retourData);

            GetAllCar(AllItem);

            GetAllBoost(AllItem);

            yield return "ok";
        }
    }


    public void GetAllCar(AllItemListe AllItem)
    {
        // An empty array still yields one entry, "1", so the first car always counts as owned.
        if (AllItem.AllCar.Length == 0)
        {
            itemListeCar.Add("1");
        }
        else
        {
            for (int i = 0; i < AllItem.AllCar.Length; i++)
            {
                itemListeCar.Add(AllItem.AllCar[i].ToString());

            }
        }
    }

    public void GetAllBoost(AllItemListe AllItem)
    {
        if (AllItem.AllBoost.Length == 0)
        {
            itemListeBoost.Add("1");
        }
        else
        {
            for (int i = 0; i < AllItem.AllBoost.Length; i++)
            {
                itemListeBoost.Add(AllItem.AllBoost[i].ToString());

            }
        }
    }
    public void GetAllWheel(AllItemListe AllItem)
    {
        if (AllItem.AllWheel.Length == 0)
        {
            itemListeWheel.Add("1");
        }
        else
        {
            for (int i = 0; i < AllItem.AllWheel.Length; i++)
            {
                itemListeWheel.Add(AllItem.AllWheel[i].ToString());

            }
        }
    }
    public void GetAllSkin(AllItemListe AllItem)
    {
        if (AllItem.AllSkin.Length == 0)
        {
            itemListeSkin.Add("1");
        }
        else
        {
            for (int i = 0; i < AllItem.AllSkin.Length; i++)
            {
                itemListeSkin.Add(AllItem.AllSkin[i].ToString());

            }
        }
    }

    /// <summary>
    /// StartCoroutine runs the request only up to its first yield, the send, so the lists below
    /// exist before any reply is parsed.
    /// </summary>
    void Awake()
    {
        StartCoroutine(GetAllItemForUser());

        itemListeCar = new ArrayList();
        itemListeBoost = new ArrayList();
        itemListeWheel = new ArrayList();
        itemListeSkin = new ArrayList();

    }





    [System.Serializable]
    public class AllItemListe//Les item auquel le joueur a acces stocker dans GoogleID
    {
        public string[] AllCar;
        public string[] AllBoost;
        public string[] AllWheel;
        public string[] AllSkin;

    }

}
