/*
 * Shows the ghost's boost effect for six seconds each time the static boostPowerGhost.boostEnter
 * flag goes up, then clears the flag. onlyonceboost allows one coroutine per boost.
 */
using UnityEngine;
using System.Collections;

namespace UnityStandardAssets.Vehicles.Car
{
    public class fixedBoostghost : MonoBehaviour
    {
        public GameObject fixeboostghost;
        public GameObject boostcubeghost;
        public int onlyonceboost;

        IEnumerator BoostPower()
        {
            yield return new WaitForFixedUpdate();

            boostcubeghost.SetActive(true);
            yield return new WaitForSeconds(6f);

            boostcubeghost.SetActive(false);
            boostPowerGhost.boostEnter = false;
        }

        void LateUpdate()
        {
            if (boostPowerGhost.boostEnter == true)
            {
                if (boostPowerGhost.onlyonceboost == 1)
                {
                    StartCoroutine(BoostPower());
                }
                boostPowerGhost.onlyonceboost = 0;
            }

            // A restart drops the flag so no boost carries into the new run.
            if (CarController.clickrestart == true)
            {

                boostPowerGhost.boostEnter = false;
            }

        }
    }
}
