/*
 * Shows one of three life-star objects to match FinishLvl.nb_restart, checked again every
 * LateUpdate after Start turns on the first star. Restart counts 0, 1 and 2 each show only the
 * matching star. Counts above 3 hide every star and also sound_start.
 */
using UnityStandardAssets.Vehicles.Car;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class StarsManager : MonoBehaviour
    {

        /// <summary>
        /// Indexed 0 to 2 below, so the array needs at least three elements.
        /// </summary>
        public GameObject[] life_stars;
		public GameObject sound_start;
		// Use this for initialization
		void Start()
        {
            life_stars[0].SetActive(true);
            life_stars[1].SetActive(false);
            life_stars[2].SetActive(false);
        }

        void LateUpdate() {

			if (FinishLvl.nb_restart == 0) {
				life_stars[0].SetActive(true);
				life_stars[1].SetActive(false);
				life_stars[2].SetActive(false);
			} 

			if (FinishLvl.nb_restart == 1) {
				life_stars[0].SetActive(false);
				life_stars[1].SetActive(true);
				life_stars[2].SetActive(false);
			} 

			if (FinishLvl.nb_restart == 2) {
				life_stars[0].SetActive(false);
				life_stars[1].SetActive(false);
				life_stars[2].SetActive(true);
			}

			if (FinishLvl.nb_restart > 3) {
				life_stars[0].SetActive(false);
				life_stars[1].SetActive(false);
				life_stars[2].SetActive(false);
				sound_start.SetActive(false);
			}

        }

    }



}
