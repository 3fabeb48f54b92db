/*
 * Exposes this object's Text component in a static field, set on Awake, for other scripts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Vehicles.Car
{
    public class AdversScore : MonoBehaviour
    {
        public static Text advers_time;

        public void Awake()
        {
            advers_time = GetComponent<Text>();
        }
    }
}
