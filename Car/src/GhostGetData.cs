/*
 * Gets the best rival run for the current map from the server into static fields, and while a race
 * runs records the car's pose each physics step into ghostsave. Awake resets every static first,
 * so a "noghost" reply or a network error leaves empty strings and time_float at float.MaxValue.
 * Start finds the object tagged carcube and starts the request. Recording follows CarController's
 * static flags: a restart empties the record, and recording stops once the race is finished.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using UnityStandardAssets.Vehicles.Car;

public class GhostGetData : MonoBehaviour
{
    public static string carGhostName;
    public static string boostOFghost;
    public static string pseudo_advers;
    public static string affiche_time_adverse;
    public static string ghost_position;
    public static float time_float;
    public static ArrayList ghostsave;

    private GameObject carcube;

    IEnumerator GetGhost()
    {
        WWWForm form = new WWWForm();
        form.AddField("id_user", GoogleID.IDuser);
        form.AddField("map_name", PlayerPrefs.GetString("map_name"));

        UnityWebRequest www = UnityWebRequest.Post("http://www.racing-game.example/GetGhost.php", form);

        yield return www.SendWebRequest();
        if (www.isNetworkError)
        {
            Debug.Log("Send Datas Error" + www.error);
        }
        else
        {
            string retourData = www.downloadHandler.text.Trim();
            Debug.Log(retourData);

            if (retourData != "noghost")
            {
                // pseudo_car_boost_timestring_time_position
                string[] data = retourData.Split('_');
                pseudo_advers = data[0];
                carGhostName = data[1];
                boostOFghost = data[2];
                affiche_time_adverse = data[3];
                time_float = float.Parse(data[4], CultureInfo.InvariantCulture);
                ghost_position = data[5];
            }
        }
    }

    void Awake()
    {
        carGhostName = string.Empty;
        boostOFghost = string.Empty;
        pseudo_advers = string.Empty;
        affiche_time_adverse = string.Empty;
        ghost_position = string.Empty;
        time_float = float.MaxValue;
        ghostsave = new ArrayList();
    }

    void Start()
    {
        carcube = GameObject.FindGameObjectWithTag("carcube");
        StartCoroutine(GetGhost());
    }

    void FixedUpdate()
    {
        if (CarController.clickrestart)
        {
            ghostsave.Clear();
        }
        else if (CarController.StartGame && !CarController.isFinish)
        {
            Vector3 p = carcube.transform.position;
            Quaternion r = carcube.transform.rotation;
            // One line per step as "time,x,y,z,,qx,qy,qz,qw", with an empty fifth field; invariant
            // formatting keeps '.' as the decimal mark so it never collides with the commas.
            ghostsave.Add(FormattableString.Invariant($"{timmerGame.time_calcul},{p.x},{p.y},{p.z},,{r.x},{r.y},{r.z},{r.w}"));
        }
    }
}
