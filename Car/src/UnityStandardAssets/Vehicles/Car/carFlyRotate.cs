/*
 * Turns the car by hand while it is off the road. Each LateUpdate with CarFly.ontheroad false
 * calls the easy or normal tilt method, chosen by the saved gameplay_mode, and then zeroes the
 * rigidbody's angular velocity. Back on the road it clears the key flags and the tilt baseline
 * instead. The tilt methods compare device acceleration with a baseline taken on the first
 * airborne call. Every rotation path samples the height every tenth call and eases the car toward
 * a yaw-only rotation after a drop of one unit or more.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UnityStandardAssets.Vehicles.Car
{
    [RequireComponent(typeof(CarController))]
    public class carFlyRotate : MonoBehaviour
    {
        /// <summary>
        /// Hold flags for the keyboard controls. Each is set on key down and cleared on key up, or
        /// by the restart and road checks.
        /// </summary>
        public static bool keypressXup;
        public static bool keypressXdown;
        public static bool keypressZleft;
        public static bool keypressZright;
        public CarController car; // the car controller we want to use

        public Quaternion getgyrostart;
        public Quaternion getgyromove;

        public int reduc;

        public static bool keyXisup;
        public static bool keyXidown;

        public static bool keyYisup;
        public static bool keyYisdown;

        public bool accelerationxup;
        public bool accelerationyleft;

        public Vector3 dir;
        public int unefoie;
        public float initxgyro;
        public float initzgyro;

        public GameObject carcube;

        public Text Debugaccel;

        public float accelY;
        public float accelYframeprecedente;

        /// <summary>
        /// Height sampled every tenth call. The descent check compares the current height plus one
        /// against it.
        /// </summary>
        public float positioncarYprecedenteframe;

        public static bool CameraRedescente;

        /// <summary>
        /// Call counter that decides when the height sample refreshes.
        /// </summary>
        public int dephasage_frame;

        /// <summary>
        /// Keyboard variant: o and l pitch around the local x axis, and k and m roll around local
        /// z. The rate is 250 degrees per second, scaled by the fixed step.
        /// </summary>
        public void RotateController()
        {
            if (Input.GetKeyDown("o"))
            {
                keypressXup = true;
            }

            if (Input.GetKeyDown("l"))
            {
                keypressXdown = true;
            }

            if (Input.GetKeyDown("k"))
            {
                keypressZleft = true;
            }

            if (Input.GetKeyDown("m"))
            {
                keypressZright = true;
            }

            if (Input.GetKeyUp("o"))
            {
                keypressXup = false;
            }

            if (Input.GetKeyUp("l"))
            {
                keypressXdown = false;
            }

            if (Input.GetKeyUp("k"))
            {
                keypressZleft = false;
            }

            if (Input.GetKeyUp("m"))
            {
                keypressZright = false;
            }

            // A restart or road contact cancels every held key, even one still pressed, until that
            // key goes down again.
            if (CarController.clickrestart || CarController.ontheroad)
            {
                keypressXup = false;
                keypressXdown = false;
                keypressZleft = false;
                keypressZright = false;
            }

            if (keypressXup)
            {
                car.gameObject.transform.Rotate(Vector3.right * Time.fixedDeltaTime * 250);
            }

            if (keypressXdown)
            {
                car.gameObject.transform.Rotate(-Vector3.right * Time.fixedDeltaTime * 250);
            }

            if (keypressZleft)
            {
                car.gameObject.transform.Rotate(Vector3.forward * Time.fixedDeltaTime * 250);
            }

            if (keypressZright)
            {
                car.gameObject.transform.Rotate(-Vector3.forward * Time.fixedDeltaTime * 250);
            }

            dephasage_frame++;

            // With a sample of 10, a height of 9 or less starts the easing, while 9.5 does not.
            if (car.gameObject.transform.position.y + 1f <= positioncarYprecedenteframe
                && CameraFly.cameraloop == false)
            {
                CameraRedescente = true;

                // Keeps only the y and w parts of the rotation, dropping pitch and roll.
                // Quaternion.Lerp normalizes its result, so this unnormalized target still eases
                // the car toward level.
                var targetRot = new Quaternion(0, car.gameObject.transform.localRotation.y, 0,
                    car.gameObject.transform.rotation.w);

                car.gameObject.transform.localRotation = Quaternion.Lerp(car.gameObject.transform.rotation, targetRot,
                    Time.fixedDeltaTime * 1f);
            }

            // The C# remainder is negative for negative counters, so a sample is taken only on
            // exact multiples of ten.
            if (dephasage_frame % 10 == 0)
            {
                positioncarYprecedenteframe = car.gameObject.transform.position.y;
            }
        }

        public void AndroidAccelerationNormal()
        {
            dir = Vector3.zero;

            // The first call after Awake or a landing takes the current tilt as neutral, so
            // holding the device still at takeoff causes no turn.
            if (unefoie == 0)
            {
                initxgyro = Input.acceleration.y;
                initzgyro = Input.acceleration.x;
                unefoie = 1;
            }

            accelY = Input.acceleration.y;

            // When the baseline is below -0.8 and the reading drops below -0.9, the baseline is
            // raised to -0.8, and later tilt is measured from there.
            if (initxgyro < -0.8)
            {
                if (Input.acceleration.y < -0.9)
                {
                    initxgyro = -0.8f;
                }
            }

            // Forward tilt drives pitch, and side tilt drives roll with its sign flipped. A
            // baseline y of -0.5 and a reading of -0.2 give dir.x = 0.3.
            dir.x = Input.acceleration.y - initxgyro;
            dir.z = -Input.acceleration.x + initzgyro;
            dir.y = 0;
            // clamp acceleration vector to unit sphere

            if (dir.sqrMagnitude > 1)
            {
                dir.Normalize();
            }

            // Frame-time scaling keeps the rate independent of frame rate. At 60 frames per
            // second, 0.3 × 0.0167 × 670 ≈ 3.35 degrees per frame, about 201 degrees per second.
            dir *= Time.deltaTime;

            car.gameObject.transform.Rotate(dir * 670);

            dephasage_frame++;

            if (car.gameObject.transform.position.y + 1f <= positioncarYprecedenteframe
                && CameraFly.cameraloop == false)
            {
                CameraRedescente = true;

                var targetRot = new Quaternion(0, car.gameObject.transform.localRotation.y, 0,
                    car.gameObject.transform.rotation.w);

                car.gameObject.transform.localRotation = Quaternion.Lerp(car.gameObject.transform.rotation, targetRot,
                    Time.deltaTime * 1f);
            }

            if (dephasage_frame % 10 == 0)
            {
                positioncarYprecedenteframe = car.gameObject.transform.position.y;
            }

            accelYframeprecedente = accelY;
        }

        /// <summary>
        /// Same as the normal mode, but side tilt is ignored, so only pitch is driven.
        /// </summary>
        public void AndroidAccelerationEasy()
        {
            dir = Vector3.zero;

            if (unefoie == 0)
            {
                initxgyro = Input.acceleration.y;
                initzgyro = Input.acceleration.x;
                unefoie = 1;
            }

            accelY = Input.acceleration.y;

            if (initxgyro < -0.8)
            {
                if (Input.acceleration.y < -0.9)
                {
                    initxgyro = -0.8f;
                }
            }

            dir.x = Input.acceleration.y - initxgyro;
            dir.z = 0f;
            dir.y = 0;
            // clamp acceleration vector to unit sphere

            if (dir.sqrMagnitude > 1)
            {
                dir.Normalize();
            }

            dir *= Time.deltaTime;

            car.gameObject.transform.Rotate(dir * 670);

            dephasage_frame++;

            if (car.gameObject.transform.position.y + 1f <= positioncarYprecedenteframe
                && CameraFly.cameraloop == false)
            {
                CameraRedescente = true;

                var targetRot = new Quaternion(0, car.gameObject.transform.localRotation.y, 0,
                    car.gameObject.transform.rotation.w);

                car.gameObject.transform.localRotation = Quaternion.Lerp(car.gameObject.transform.rotation, targetRot,
                    Time.deltaTime * 1f);
            }

            if (dephasage_frame % 10 == 0)
            {
                positioncarYprecedenteframe = car.gameObject.transform.position.y;
            }

            accelYframeprecedente = accelY;
        }

        /// <summary>
        /// RequireComponent guarantees that the CarController lookup finds one. A starting sample
        /// of 1e8 lets any call before the first real sample start the descent easing.
        /// </summary>
        public void Awake()
        {
            Screen.orientation = ScreenOrientation.LandscapeLeft;

            accelYframeprecedente = 0f;

            car = GetComponent<CarController>();

            getgyrostart = new Quaternion();
            getgyromove = new Quaternion();

            keypressXup = false;
            keypressXdown = false;
            keypressZleft = false;
            keypressZright = false;

            reduc = 200;

            unefoie = 0;

            initxgyro = 0;
            initzgyro = 0;

            carcube = GameObject.FindGameObjectWithTag("carcube");

            positioncarYprecedenteframe = 100000000f;
            CameraRedescente = false;

            // -20000000 is a multiple of ten, so the first sample falls on the tenth counted call.
            dephasage_frame = -20000000;
        }

        public void IosGyro()
        {
        }

        /// <summary>
        /// The tilt rotation is applied first. Zeroing angular velocity afterwards stops physics
        /// spin from adding to it.
        /// </summary>
        private void LateUpdate()
        {
            if (CarFly.ontheroad == false)
            {
                if (PlayerPrefs.GetString("gameplay_mode") == "easy")
                {
                    AndroidAccelerationEasy();
                }

                else
                {
                    AndroidAccelerationNormal();
                }


                car.m_Rigidbody.angularVelocity = new Vector3(0f, 0f, 0f);
            }

            else
            {
                keypressXup = false;
                keypressXdown = false;
                keypressZleft = false;
                keypressZright = false;

                getgyrostart = new Quaternion(0f, 0f, 0f, 0f);

                // Clearing this makes the next airborne phase take a fresh baseline.
                unefoie = 0;

                CameraRedescente = false;

                // With the sample at -20000000, no descent can be found until the counter,
                // restarted at 1, reaches 10 on the ninth airborne call.
                positioncarYprecedenteframe = -20000000f;
                dephasage_frame = 1;
            }
        }
    }
}
