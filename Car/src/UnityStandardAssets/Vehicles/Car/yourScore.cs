/*
 * On Awake, puts this object's Text in a static field; when several such objects exist, the last
 * one to wake wins.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Vehicles.Car
{
    public class yourScore : MonoBehaviour
    {
        public static Text your_time;

        public void Awake()
        {
            your_time = GetComponent<Text>();
        }
    }
}
