/*
 * Counts game time in FixedUpdate and shows it as "mm:ss" text. time_calcul holds the total,
 * time_calcul_sec holds the seconds within the current minute, and i holds the minutes.
 * CarController.clickrestart zeroes all three. LateUpdate shows the string only while
 * CarController.StartGame is set.
 */
using UnityStandardAssets.Vehicles.Car;
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Vehicles.Car
{
    public class timmerGame : MonoBehaviour
    {
        public Text temps_game;
        public static string temps_game_string;
        public static float time_calcul = 0.0f;
        public static float time_calcul_sec = 0.0f;
        int i = 0;

        // Use this for initialization
        void Awake()
        {
            time_calcul = 0.0f;
            time_calcul_sec = 0.0f;
            i = 0;
        }

        public void FixedUpdate()
        {
            time_calcul = time_calcul + Time.fixedDeltaTime;
            time_calcul_sec = time_calcul_sec + Time.fixedDeltaTime;
            if (time_calcul_sec < 10)
            {
                // Takes the leading digits of the seconds value; for example 7.34 gives "00:07"
                // and 42.9 gives "00:42".
                temps_game_string = i.ToString("00") + ":0" + time_calcul_sec.ToString().Substring(0, 1);
            }
            else if (time_calcul_sec < 60)
            {
                temps_game_string = i.ToString("00") + ":" + time_calcul_sec.ToString().Substring(0, 2);

            }
            else
            {
                // At 60 s or more a minute is carried: 60.01 becomes i = 1 and 0.01 s, shown as
                // "01:00".
                i = i + 1;
                time_calcul_sec = time_calcul_sec - 60.0f;
                temps_game_string = i.ToString("00") + ":0" + (int)time_calcul_sec;
            }

            if (CarController.clickrestart == true)
            {
                time_calcul = 0.0f;
                time_calcul_sec = 0.0f;
                i = 0;
            }
        }
        public void LateUpdate()
        {

            if (CarController.StartGame == true)
            {
                // Cuts to five characters, the "mm:ss" part.
                temps_game.text = temps_game_string.Substring(0, 5);
            }
            else
            {
                temps_game.text = "00:00";
            }
        }
    }
}
