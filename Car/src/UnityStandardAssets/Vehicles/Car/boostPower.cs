/*
 * Reacts to triggers the car enters, keyed by the other object's name. Boost cubes, cannon boosts
 * and unlimited-boost zones raise the matching CarController flag and set onlyonceboost to 1.
 * "downroad" requests a restart unless the race is finished, and "teleporteur" moves Car to a
 * fixed point.
 */
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
namespace UnityStandardAssets.Vehicles.Car
{
    public class boostPower : MonoBehaviour
    {
        public GameObject Car;
        public void Start()
        {
            CarController.boostEnter = false;

        }
        
        public void OnTriggerEnter(Collider other)
        {
            if (other.gameObject.name == "boostcube" )
            {
                CarController.boostEnter = true;
                CarController.onlyonceboost = 1;

            }
            if (other.gameObject.name == "downroad" && !CarController.isFinish)
            {
                CarController.clickrestart = true;
                Debug.Log("downroad_collider");

            }
            if (other.gameObject.name == "cannonboost")
            {
                CarController.cannonBoost = true;
                CarController.onlyonceboost = 1;

            }
            if (other.gameObject.name == "BoostUnlimited")
            {
                CarController.BoostUnlimited = true;
                CarController.onlyonceboost = 1;

            }
            if (other.gameObject.name == "teleporteur")
            {
                // Training drops the car 1450 units along negative x; both points are 2000 units
                // up.
                if (PlayerPrefs.GetString("do_training") == "true" )
                {
                    Car.transform.position = new Vector3(-1450, 2000, 0);
                }
                else
                    Car.transform.position = new Vector3(0, 2000, 0);
            }
        }
    }
}
