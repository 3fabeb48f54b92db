/*
 * Tracks road contact through triggers, mirroring it into this static ontheroad and
 * CarController.ontheroad. Enter and stay set both true and exit sets both false; colliders named
 * "detectBoostGhost" are ignored.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarFly : MonoBehaviour
    {
        public static bool ontheroad;
        public CarController carobjet;

        // Use this for initialization
        void Awake()
        {
            ontheroad = true;
            carobjet = GetComponent<CarController>();
        }

        public void OnTriggerEnter(Collider other)
        {
            if(other.gameObject.name != "detectBoostGhost")
            {
                ontheroad = true;
            CarController.ontheroad = true;
                
            }
            
        }

        /// <summary>
        /// Reasserting true every physics step means leaving one collider while still inside
        /// another is corrected on the next step.
        /// </summary>
        private void OnTriggerStay(Collider other)
        {
            if (other.gameObject.name != "detectBoostGhost")
            {
                ontheroad = true;
                CarController.ontheroad = true;
            }

        }

        public void OnTriggerExit(Collider other)
        {
            if (other.gameObject.name != "detectBoostGhost")
            {
                ontheroad = false;
                CarController.ontheroad = false;
            }
        }
    }
}
