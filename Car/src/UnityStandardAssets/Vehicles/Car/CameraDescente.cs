/*
 * Eases the camera between two local poses each frame. It uses the raised pose with the
 * rotationMax tilt while CameraFly reports the car off the road, carFlyRotate.CameraRedescente is
 * set and the race is unfinished. Otherwise it returns, three times faster, to the road pose and
 * the rotation recorded in Start.
 */
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CameraDescente : MonoBehaviour
    {
        public Quaternion initRotCam;
        public Vector3 initPosCam;
        public Quaternion rotationMax;

        void Start()
        {
            initPosCam = transform.position;
            initRotCam = transform.localRotation;
            rotationMax = new Quaternion(initRotCam.x+0.23561944f, initRotCam.y, initRotCam.z, initRotCam.w);
        }

        
        void Update()
        {
            
            if (CameraFly.ontheroad == false && carFlyRotate.CameraRedescente &&  !CarController.isFinish)
            {
                transform.localRotation = Quaternion.Slerp(transform.localRotation,rotationMax,Time.deltaTime*1);

                transform.localPosition = Vector3.Slerp(transform.localPosition, new Vector3(0, 5.1f, -1.25f), Time.deltaTime);
            }
            else
            {
                transform.localPosition = Vector3.Slerp(transform.localPosition, new Vector3(0, 3.15f, -1.7f), Time.deltaTime * 3);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, initRotCam, Time.deltaTime * 3);
            }
        }
    }
}
