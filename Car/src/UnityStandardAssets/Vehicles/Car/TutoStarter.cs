/*
 * Runs a three-stage trick tutorial on the car whose CarController sits on the same GameObject.
 * Named trigger volumes start each phase through OnTriggerEnter by freezing the rigidbody, pausing
 * time or locking rotation. LateUpdate counts flips, barrel rolls and spins from the car's
 * rotation quaternion, and each counted trick moves the hint text and phone image on to the next
 * stage. The last stage starts FinishTuto, which relaunches the car and resets every flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine;
using UnityEngine.UI;

namespace UnityStandardAssets.Vehicles.Car
{
    public class TutoStarter : MonoBehaviour
    {

        public GameObject phone;
        public GameObject phone_flip;
        public GameObject phone_barrel;
        public GameObject dontmove_txt;
        public GameObject flip_txt;
        public GameObject barrel_txt;
        public GameObject rotate_txt;
        public GameObject initalise_txt;
        public GameObject congratulation;
        public GameObject validation;
        public CarController Car;
        public GameObject flipObject;
        public Vector3 VelocityCar;
        /// <summary>
        /// Static counters, shared by every instance and zeroed in Start and FinishTuto; the stage
        /// checks in LateUpdate compare them with exactly 1.
        /// </summary>
        public static int okFlip;
        public static int okBarrel;
        public static int okRotation;
        /// <summary>
        /// Re-arm flags: 1 while the matching quaternion component is below 0.7, so one pass over
        /// the threshold adds exactly one to its counter.
        /// </summary>
        public int onlyonceFlip;
        public int onlyonceBarrel;
        public int onlyonceRotate;
        public bool goTuto;
        public int onlyonceSinceFlip;
        public int onlyonceSinceBarrel;
        public int onlyonceSinceRotate;
        public int onlyoncerestart;
        /// <summary>
        /// While true, LateUpdate zeroes the car's y and z rotation components every frame.
        /// </summary>
        public bool Move_X;
        public bool Move_Z;
        public bool onlyoncefreezeZ;
        public float X_freeze;
        public Text tuto_txt;
        public GameObject increasepanneau;
        public GameObject MOVEXcollider;
        public GameObject first_panneau_tuto;


        /// <summary>
        /// Raises CarController.clickrestart 1.5 scaled seconds after Start; timmerGame resets its
        /// clock whenever that flag is set.
        /// </summary>
        IEnumerator WaitterTuto()
        {
            yield return new WaitForSeconds(1.5f);
            CarController.clickrestart = true;
            yield return null;
        }

       


        IEnumerator StopRestart()
        {
            yield return new WaitForSeconds(3.5f);
            onlyoncerestart = 1;
        }
        IEnumerator TxtTutorial()
        {
            yield return new WaitForSeconds(6f);
            tuto_txt.text = string.Empty;

            yield return null;
        }

        /// <summary>
        /// Runs after the rotation stage: keeps the car frozen for 5 s while the initialise text
        /// shows, then relaunches it.
        /// </summary>
        IEnumerator FinishTuto()
        {
            phone.SetActive(false);
            initalise_txt.SetActive(true);
            rotate_txt.SetActive(false);
            yield return new WaitForSeconds(5f);

            Car.m_Rigidbody.isKinematic = false;
            // Kinematic is turned off first so the rigidbody takes this world-space velocity of
            // 120 units per second along z.
            Car.m_Rigidbody.velocity = new Vector3(0f, 0f, 120f);
            initalise_txt.SetActive(false);

            yield return new WaitForSeconds(2f);

            // Two seconds later counting stops and every flag returns to its Start value, so a
            // later since_jump_flip trigger can run the sequence again.
            goTuto = false;
            onlyonceFlip = 1;
            onlyonceBarrel = 1;
            onlyonceRotate = 1;
            okBarrel = 0;
            okFlip = 0;
            okRotation = 0;
            onlyonceSinceFlip = 1;
            onlyonceSinceBarrel = 1;
            onlyonceSinceRotate = 1;
        }

        IEnumerator MoveX()
        {
            // Code before the first yield runs inside StartCoroutine, so this lookup happens
            // before CloseInCreasepanneau hides increasepanneau; FindGameObjectWithTag only
            // returns active objects.
            GameObject.FindGameObjectWithTag("Increase_panneau").SetActive(false);
            Move_X = true;
            // Undoes the move_x pause, and it must come before the wait, because WaitForSeconds
            // never ends while timeScale is 0.
            Time.timeScale = 1;
            yield return new WaitForSeconds(5f);

            Move_X = false;
            phone_flip.SetActive(false);
            yield return null;
        }

        IEnumerator MoveZ()
        {

            PlayerPrefs.SetString("gameplay_mode", "easy");
            yield return new WaitForSeconds(4.5f);

            yield return null;
        }


        /// <summary>
        /// Public entry that resumes the game from the move_x pause and starts the 5-second
        /// rotation lock.
        /// </summary>
        public void CloseInCreasepanneau(){

            Debug.Log("contion_close");
            StartCoroutine(MoveX());
            increasepanneau.SetActive(false);

        }

        IEnumerator BeforeJump()
        {
            dontmove_txt.SetActive(true);

            yield return null;
            Time.timeScale = 1;
        }

        /// <summary>
        /// Entered from the since_jump_flip trigger: opens the flip stage and freezes the car in
        /// the air by making its rigidbody kinematic.
        /// </summary>
        IEnumerator SinceJumpFlip()
        {
            flipObject.SetActive(false);
            goTuto = true;
            dontmove_txt.SetActive(false);
            flip_txt.SetActive(true);
            Car.m_Rigidbody.isKinematic = true;
            CarController.ontheroad = false;
            CameraFly.ontheroad = false;
            yield return new WaitForSeconds(.3f);
            // The flags are written again after 0.3 s and 0.5 s, so values set by other scripts
            // during those waits are overwritten.
            CarController.ontheroad = false;
            CameraFly.ontheroad = false;
            phone.SetActive(false);
            phone_flip.SetActive(true);
            yield return new WaitForSeconds(.5f);
            Car.m_Rigidbody.isKinematic = true;

            yield return null;
        }

        IEnumerator SinceJumpBarrel()
        {
            barrel_txt.SetActive(true);
            phone.SetActive(false);
            phone_flip.SetActive(false);
            phone_barrel.SetActive(true);


            yield return null;
        }
        IEnumerator SinceJumpRotation()
        {

          
            phone.SetActive(true);
            rotate_txt.SetActive(true);
            phone_barrel.SetActive(false);


            yield return null;
        }

        public void Start()
        {
            Debug.Log(CarController.clickrestart);
            // Taken from this same GameObject, so Car.transform and transform are one transform.
            Car = GetComponent<CarController>();

            CarController.StartGame = true;
            increasepanneau.SetActive(false);
            StartCoroutine(WaitterTuto());
            onlyoncerestart = 1;
            onlyonceFlip = 1;
            onlyonceBarrel = 1;
            onlyonceRotate = 1;
            okBarrel = 0;
            okFlip = 0;
            okRotation = 0;
            onlyonceSinceFlip = 1;
            onlyonceSinceBarrel = 1;
            onlyonceSinceRotate = 1;

            // tutoManager reads do_tuto to schedule its panel; gameplay_mode stays normal until
            // the move_z trigger writes easy.
            PlayerPrefs.SetString("do_tuto", "true");
            PlayerPrefs.SetString("gameplay_mode", "normal");
            StartCoroutine(TxtTutorial());


        }

        public void LateUpdate()
        {

            if (goTuto == true)
            {
                // localRotation.x is a quaternion component, not an angle: for a pure pitch it
                // equals sin(angle/2), so 0.7 is crossed near 2·asin(0.7) ≈ 89 degrees; the same
                // holds for z and y below.
                if (Car.transform.localRotation.x > 0.7f && onlyonceFlip == 1)
                {
                    okFlip = okFlip + 1;
                    onlyonceFlip = 0;


                }
                // Dropping below 0.7 re-arms the counter; exactly 0.7 neither counts nor re-arms.
                if (Car.transform.localRotation.x < 0.7f)
                {
                    onlyonceFlip = 1;
                }

                //             BARREL             //

                if (Car.transform.localRotation.z > 0.7f && onlyonceBarrel == 1)
                {
                    Debug.Log(Car.transform.localRotation.z);

                    okBarrel = okBarrel + 1;
                    onlyonceBarrel = 0;


                }
                if (Car.transform.localRotation.z < 0.7f)
                {
                    onlyonceBarrel = 1;
                }

                //             ROTATION             //


                if (Car.transform.localRotation.y > 0.7f && onlyonceRotate == 1)
                {
                    okRotation = okRotation + 1;
                    onlyonceRotate = 0;


                }
                if (Car.transform.localRotation.y < 0.7f)
                {
                    onlyonceRotate = 1;
                }

                // Each stage needs the earlier ones done, and the later counters are zeroed on
                // entry, so tricks made during the flip stage do not count toward later stages.
                if (okFlip == 1 && onlyonceSinceFlip == 1)
                {
                    onlyonceSinceFlip = 0;
                    flip_txt.SetActive(false);
                    okBarrel = 0;
                    okRotation = 0;
                    StartCoroutine(SinceJumpBarrel());
                }

                if (okBarrel == 1 && onlyonceSinceBarrel == 1 && onlyonceSinceFlip == 0)
                {
                    okRotation = 0;

                    onlyonceSinceBarrel = 0;
                    barrel_txt.SetActive(false);
                    StartCoroutine(SinceJumpRotation());
                }

                if (okRotation == 1 && onlyonceSinceRotate == 1 && onlyonceSinceFlip == 0 && onlyonceSinceBarrel == 0)
                {
                    onlyonceSinceRotate = 0;
                    rotate_txt.SetActive(false);
                    StartCoroutine(FinishTuto());
                }

            }
            else
            {
                // Outside the tutorial the counters are held at zero, so rotations during normal
                // driving never count.
                okBarrel = 0;
                okRotation = 0;
                okFlip = 0;
            }
            if (Move_X == true)
            {

                // Keeps only x and w, so the car can turn only about its local x axis while Move_X
                // lasts.
                Car.transform.localRotation = new Quaternion(Car.transform.localRotation.x, 0.0f, 0.0f, transform.localRotation.w);

            }
        }

        public void Barrel()
        {
        }

        public void Flip()
        {
        }
        public void Rotation()
        {
        }

        public void DontMove()
        {
        }
        /// <summary>
        /// Dispatches on the trigger collider's name; VelocityCar records the angular velocity at
        /// every entry, whatever the name.
        /// </summary>
        public void OnTriggerEnter(Collider other)
        {

            VelocityCar = Car.m_Rigidbody.angularVelocity;
            if (other.name == "befor_jump")
            {
                StartCoroutine(BeforeJump());
            }

            if (other.name == "since_jump_flip")
            {
                flipObject.SetActive(false);

                CarController.ontheroad = false;
                CameraFly.ontheroad = false;
                StartCoroutine(SinceJumpFlip());

            }

            if (other.name == "move_x")
            {
                dontmove_txt.SetActive(false);
                CarController.ontheroad = false;
                CameraFly.ontheroad = false;
                MOVEXcollider.SetActive(false);
                increasepanneau.SetActive(true);
                // Pauses the game until CloseInCreasepanneau restores timeScale through MoveX.
                Time.timeScale = 0f;

            }

            if (other.name == "move_z")
            {
                dontmove_txt.SetActive(false);
                CarController.ontheroad = false;
                CameraFly.ontheroad = false;

                StartCoroutine(MoveZ());

            }





        }

     

    }

}
