/*
 * Posts the user id and pseudo to the login endpoint once the object starts. A reply of "existant"
 * ends the coroutine; any other reply, or a network error, is only logged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class getData : MonoBehaviour
{

    string id_user;
    string ros_pseudo;

    private bool requestFinished = false;
    private bool requestErrorOccurred = false;
    private UnityWebRequest request;
    private ArrayList formData;
    string retourData;
    public string results;
    public string Results
    {
        get
        {
            return results;
        }
    }

    IEnumerator Upload()
    {

        WWWForm form = new WWWForm();
        form.AddField("id_user", GoogleID.IDuser);
        form.AddField("ros_pseudo", GoogleID.pseudo);
        UnityWebRequest www = UnityWebRequest.Post("http://www.racing-game.example/repertoire/game/login.php", form);

        yield return www.SendWebRequest();
        // Only network errors are caught here; an HTTP error status falls through, and its body is
        // compared like any other reply.
        if (www.isNetworkError)
        {
            Debug.Log(" Send Datas Error " + www.error);
        }
        else
        {
            retourData = www.downloadHandler.text;
            Debug.Log(retourData);

            if (retourData == "existant")
            {
                yield break;
            }
            else if (retourData == "probleme")
            {

            }

        }


    }

    void Start()
    {
        StartCoroutine(Upload());

    }
}
