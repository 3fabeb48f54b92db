/*
 * Replays a recorded path on the object tagged "ghostCar". Awake loads every line of one JSON file
 * under Application.dataPath into tabLine, and FixedUpdate applies one line per physics step as
 * the ghost's position and rotation.
 */
using UnityEngine;
using System;
using System.Globalization;
using System.IO;
public class GhostCar : MonoBehaviour
{
    string recupData;
    private GameObject ghostCar;

    int i;
    int nbligne;
    string line;
    string[] tabLine;
    string[] parseLigne;
    string path = @"/Serialisjson/map/map1/pos1ak5navmcaakk5bj66e4o.json";

    int startposition;
    int memory;

    // Use this for initialization
    void Awake()
    {
        ghostCar = GameObject.FindGameObjectWithTag("ghostCar");
        recupData = File.Exists(Application.dataPath + path) ? System.IO.File.ReadAllText(Application.dataPath + path) : null;

        memory = 15;
        parseLigne = new string[memory];
        if (File.Exists(Application.dataPath + path))
        {
            StreamReader reader2 = new StreamReader(Application.dataPath + path);
            nbligne = File.ReadAllLines(Application.dataPath + path).Length;
            // Lines fill slots 0 to nbligne-1 because i starts at its default 0, so the extra last
            // slot stays null.
            tabLine = new String[nbligne + 1];
            while ((line = reader2.ReadLine()) != null)
            {
                tabLine[i] = line;
                i++;
            }
            // Playback starts at slot 1, so the file's first line is never applied.
            i = 1;
            reader2.Close();
        }
        else
        {
            Debug.Log("load json probleme");
        }
    }
    // Update is called once per frame
    void FixedUpdate()
    {
        // The bound stops before slot nbligne. For example, a 3-line file gives length 4, so slots
        // 1 and 2 are played.
        if (tabLine != null && i < tabLine.Length - 1)
        {
            // Fields 1–3 are the position x, y, z and fields 5–8 the quaternion x, y, z, w. Fields
            // 0 and 4 are not read, and the invariant culture makes "." the decimal mark.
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
