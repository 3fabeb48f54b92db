/*
 * On Awake, puts this object's Text in a static field; when several such objects exist, the last
 * one to wake wins.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Vehicles.Car
{
    public class pseudoAdvers : MonoBehaviour
    {
        public static Text pseudo_Advers;

        public void Awake()
        {
            pseudo_Advers = GetComponent<Text>();
        }
    }
}
