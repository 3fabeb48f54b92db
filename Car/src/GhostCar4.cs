/*
 * Moves the object tagged "ghostCar" through a recorded path. Start copies each line of a JSON
 * file under Application.dataPath into tabLine, and Update applies one line per rendered frame as
 * position and rotation.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.IO;
public class GhostCar4 : MonoBehaviour
{

    string recupData;
    private GameObject ghostCar;
    string line;
    string[] tabLine;
    string[] parseLigne;
    string path = @"/Serialisjson/map1/jsonfileccme8w43w065q29y8ot6.json";

    int i = 1;

    void Start()
    {
        ghostCar = GameObject.FindGameObjectWithTag("ghostCar");
        // If the file does not exist, File.ReadAllText throws and Start ends before tabLine is
        // built.
        recupData = System.IO.File.ReadAllText(Application.dataPath + path);

        StreamReader reader = new StreamReader(Application.dataPath + path);
        int l = File.ReadAllLines(Application.dataPath + path).Length;
        Debug.Log(l);
        // Since i begins at 1, the file's lines occupy slots 1 to l and slot 0 stays null.
        tabLine = new String[l + 1];

        while ((line = reader.ReadLine()) != null)
        {
            tabLine[i] = line;
            i++;
        }
        i = 1;
        reader.Close();

    }

    void Update()
    {
        // The line count comes from reading the whole file again on every frame.
        int j = File.ReadAllLines(Application.dataPath + path).Length;


        // i <= j plays slots 1 to j, the file's first line to its last.
        if (i <= j)
        {
            // Fields 1–3 hold the position and 5–8 the quaternion x, y, z, w. Fields 0 and 4 are
            // ignored.
            parseLigne = tabLine[i].Split(',');
            ghostCar.transform.position = new Vector3(
            float.Parse(parseLigne[1], CultureInfo.InvariantCulture),
            float.Parse(parseLigne[2], CultureInfo.InvariantCulture),
            float.Parse(parseLigne[3], CultureInfo.InvariantCulture));

            ghostCar.transform.rotation = new Quaternion(
                float.Parse(parseLigne[5], CultureInfo.InvariantCulture),
                float.Parse(parseLigne[6], CultureInfo.InvariantCulture),
                float.Parse(parseLigne[7], CultureInfo.InvariantCulture),
                float.Parse(parseLigne[8], CultureInfo.InvariantCulture));

            i++;

        }

    }

}
