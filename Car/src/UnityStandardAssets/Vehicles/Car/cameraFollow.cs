/*
 * Behaviour with empty Start and Update; it does nothing.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car {
	public class cameraFollow : MonoBehaviour {

        void Start () {

        }

		void Update () {

		}

    }
}
