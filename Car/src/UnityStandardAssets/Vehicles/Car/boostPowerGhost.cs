/*
 * Ghost-car counterpart of boostPower: entering a "boostcube" or "cannonboost" trigger sets this
 * class's own static boostEnter and onlyonceboost, which Start resets.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
namespace UnityStandardAssets.Vehicles.Car
{
    public class boostPowerGhost : MonoBehaviour
    {
        public static bool boostEnter;
        public static int onlyonceboost;
        public void Start()
        {
            boostEnter = false;
            onlyonceboost = 0;
        }

        public void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name == "boostcube" || other.gameObject.name == "cannonboost")
            {
                onlyonceboost = 1;
                boostEnter = true;

            }

        }
    }
}
