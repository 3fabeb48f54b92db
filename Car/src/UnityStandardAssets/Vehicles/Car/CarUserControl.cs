/*
 * Each physics step hands the public h to the CarController on the same object, whose Move clamps
 * it to -1..1.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarUserControl : MonoBehaviour
    {
        public float h;
        private CarController voiture;

        void Awake()
        {
            voiture = GetComponent<CarController>();
        }

        void FixedUpdate()
        {
            voiture.Move(h);
        }
    }
}
