/*
 * On Start, posts the user id and stores the number the server replies with in the static
 * nb_crate; a network error only logs and leaves the old value, and a reply that is not a number
 * makes int.Parse throw, which also leaves it unchanged.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;

public class HaveCrate : MonoBehaviour
{
    public static int nb_crate;

    IEnumerator GetNbCrate()
    {
        WWWForm form = new WWWForm();
        form.AddField("id_user", GoogleID.IDuser);

        UnityWebRequest www = UnityWebRequest.Post("http://www.racing-server.example/GetNbCrate.php", form);

        yield return www.SendWebRequest();
        if (www.isNetworkError)
        {
            Debug.Log(" Send Datas Error " + www.error);
        }
        else
        {
            string retourData = www.downloadHandler.text.Trim();
            Debug.Log(retourData);
            nb_crate = int.Parse(retourData);
        }
    }

    void Start()
    {
        StartCoroutine(GetNbCrate());
    }
}
