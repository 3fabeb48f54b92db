/*
 * Steers carcubefly, the object that copies the car's position in LateUpdate, and scores air
 * tricks. While CarFly reports the car airborne without unlimited boost, FixedUpdate picks a
 * target yaw once per jump, eases carcubefly toward it and counts flips and barrel rolls. On
 * landing or with unlimited boost, it clears carFlyRotate.CameraRedescente and cameraloop, starts
 * Afftricks once per jump and eases carcubefly toward the car's rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Vehicles.Car;
using UnityEngine.UI;
namespace UnityStandardAssets.Vehicles.Car
{
    public class CameraFly : MonoBehaviour
    {
        public GameObject carcube;
        public GameObject carcubefly;
        public GameObject car;
        public static bool ontheroad = false;
        public Quaternion flyposition;
        public int unefois;
        public float speed;
        
        public CarController carobjet;
        public int onlyonce, onlyoncefly;
        /// <summary>
        /// Shared trick state: nb_flip and nb_barrel count rotations in one jump, the onlyonce
        /// flags rearm each count, and counter_trick is 1 after an airborne step until a landing
        /// starts Afftricks.
        /// </summary>
        public static int onlyonceflip, onlyoncebarrel, onlyoncerotate;
        public static int nb_flip, nb_barrel, nb_rotate, counter_trick;
        public Text text_tricks;

        public GameObject trick_back_txt;

        public static bool cameraloop;

        


        /// <summary>
        /// Four checks, one fixed step apart, each subtract 0.25 s from both timmerGame times, and
        /// a later match overwrites the text. Example: two flips and no barrel rolls pass only the
        /// first check, 0.25 s. Three of each fail the first, which needs exactly 2, and pass the
        /// other three, 0.75 s. After 2.5 s the text is hidden and the counts reset.
        /// </summary>
        IEnumerator Afftricks()// 2,5 secondes ; not awesome -0.25
        {
            yield return new WaitForFixedUpdate();

            if (nb_flip == 2 || nb_barrel == 2)
            {
                text_tricks.text = " Crazy tricks !  -0.25s";
                timmerGame.time_calcul -= 0.25f;
                timmerGame.time_calcul_sec -= 0.25f;
                trick_back_txt.SetActive(true);
            }
            yield return new WaitForFixedUpdate();

            if (nb_flip >= 3 || nb_barrel >= 3)
            {
                text_tricks.text = " Awesome Flip !  -0.5s";
                timmerGame.time_calcul -= 0.25f;
                timmerGame.time_calcul_sec -= 0.25f;
                trick_back_txt.SetActive(true);
            }
            yield return new WaitForFixedUpdate();
            if (nb_flip >= 2 && nb_barrel >= 2)
            {
                text_tricks.text = " Sick  Guy !!! -0.75s";
                timmerGame.time_calcul -= 0.25f;
                timmerGame.time_calcul_sec -= 0.25f;
                trick_back_txt.SetActive(true);
            }
            yield return new WaitForFixedUpdate();
            if (nb_flip >= 3 && nb_barrel >= 3)
            {
                text_tricks.text = " Oh My God !!!  -1.0s";
                timmerGame.time_calcul -= 0.25f;
                timmerGame.time_calcul_sec -= 0.25f;
                trick_back_txt.SetActive(true);
            }
            yield return new WaitForSeconds(2.5f);
            trick_back_txt.SetActive(false);
            nb_flip = 0;
            nb_barrel = 0;
            text_tricks.text = string.Empty;
            yield return null;
            

        }

        // Use this for initialization
        void Awake()
        {
            // Resets the car to identity rotation and aligns carcubefly with it, then zeroes the
            // static trick counters, since statics keep their values across scene loads.
            carobjet = GetComponent<CarController>();

            car.transform.rotation = new Quaternion(0, 0, 0, 1);
            carcubefly.transform.rotation = car.transform.rotation;
            onlyonce = 1;

            nb_flip = 0;
            nb_barrel = 0;
            nb_rotate = 0;

            onlyonceflip = 1;
            onlyoncebarrel = 1;
            onlyoncerotate = 1;

            counter_trick = 0;
            text_tricks.text = string.Empty;
            trick_back_txt.SetActive(false);

            cameraloop = false;
            

        }

        public void FixedUpdate()
        {

            if (CarFly.ontheroad == false && !CarController.BoostUnlimited)
            {
                // onlyoncefly is set to 1 only on landing, so the target yaw is chosen once at
                // takeoff and kept for the whole jump.
                if (onlyoncefly == 1)
                {
                    if (car.transform.localRotation.eulerAngles.z > 175 && car.transform.localRotation.eulerAngles.z < 185)
                    {
                        cameraloop = true;
                    }

                    // With pitch from 310 to 360 or 0 to 3 degrees, the target takes the car's own
                    // yaw. Any other pitch clears cameraloop and builds the target from only the y
                    // and w of carcubefly's current rotation.
                    if ((car.transform.eulerAngles.x > 310 && car.transform.eulerAngles.x <= 360) || car.transform.eulerAngles.x <= 3)
                    {

                        Debug.Log("fly_a_lenvers" + (car.transform.rotation.eulerAngles.y + 360) * Mathf.Deg2Rad);
                        flyposition.eulerAngles = new Vector3(0, (car.transform.localRotation.eulerAngles.y + 360), 0);
                    }
                    else
                    {
                        cameraloop = false;
                        flyposition = new Quaternion(0, carcubefly.transform.rotation.y, 0, carcubefly.transform.rotation.w);
                    }

                    onlyonce = 0;
                    onlyoncefly = 0;
                }
                // Each step moves a fraction 3.5 × fixedDeltaTime toward the target; with a 0.02 s
                // step that is 7 % of the remaining rotation.
                carcubefly.transform.rotation = Quaternion.Lerp(carcubefly.transform.rotation, flyposition, Time.fixedDeltaTime * 3.5f);

                // The quaternion x component is compared, not an angle: x = sin(angle/2) passes
                // 0.7 at about 89° of pure pitch, counting once until x drops back below 0.7;
                // barrel rolls use z the same way.
                if(car.transform.localRotation.x >0.7 && onlyonceflip==1)
                {
                    nb_flip++;
                    onlyonceflip = 0;
                }
                if (car.transform.localRotation.x < 0.7)
                {
                    onlyonceflip = 1;
                }
                if (car.transform.localRotation.z > 0.7 && onlyoncebarrel == 1)
                {
                    nb_barrel++;
                    onlyoncebarrel = 0;
                }
                if (car.transform.localRotation.z < 0.7)
                {
                    onlyoncebarrel = 1;
                }
                counter_trick = 1;
            }



            // Parsed as (on road and not finished) or unlimited boost, so in normal races landing
            // is ignored after the finish. The else branch covers tutorial and training without
            // that check.
            if (PlayerPrefs.GetString("do_tuto") == "false" && PlayerPrefs.GetString("do_training") == "false")
                {
                
                if (CarFly.ontheroad == true && !FinishLvl.isFinish || CarController.BoostUnlimited == true)
                {
                    carFlyRotate.CameraRedescente = false;

                    cameraloop = false;
                if (counter_trick ==1)
                    {
                  
                    StartCoroutine(Afftricks());
                    counter_trick = 0;
                    }
                   
                    onlyoncefly = 1;
                    onlyonce = 1;
               
                    // The x component scaled by Rad2Deg is tested. A magnitude between 1 and 65
                    // copies the full car rotation at rate 4.5; otherwise x is zeroed and
                    // carcubefly follows at rate 3.5.
                    if ((car.transform.rotation.x * Mathf.Rad2Deg > 1) && (car.transform.rotation.x * Mathf.Rad2Deg < 65) || (car.transform.rotation.x * Mathf.Rad2Deg < -1) && (car.transform.rotation.x * Mathf.Rad2Deg > -65))
                    {

                        carcubefly.transform.rotation = Quaternion.Lerp(carcubefly.transform.rotation, new Quaternion(car.transform.rotation.x, car.transform.rotation.y, car.transform.rotation.z, car.transform.rotation.w), Time.fixedDeltaTime * 4.5f);
                    }
                    else
                    {

                        carcubefly.transform.rotation = Quaternion.Lerp(carcubefly.transform.rotation, new Quaternion(0, car.transform.rotation.y, car.transform.rotation.z, car.transform.rotation.w), Time.fixedDeltaTime * 3.5f);
                    }
                }
             
            }
            else if (CarFly.ontheroad == true  || CarController.BoostUnlimited == true )
            {
                carFlyRotate.CameraRedescente = false;
                cameraloop = false;
                if (counter_trick == 1)
                {
            
                    StartCoroutine(Afftricks());
                    counter_trick = 0;
                }
               
                onlyoncefly = 1;
                onlyonce = 1;

                if ((car.transform.rotation.x * Mathf.Rad2Deg > 1) && (car.transform.rotation.x * Mathf.Rad2Deg < 65) || (car.transform.rotation.x * Mathf.Rad2Deg < -1) && (car.transform.rotation.x * Mathf.Rad2Deg > -65))
                {

                    carcubefly.transform.rotation = Quaternion.Lerp(carcubefly.transform.rotation, new Quaternion(car.transform.rotation.x, car.transform.rotation.y, car.transform.rotation.z, car.transform.rotation.w), Time.fixedDeltaTime * 4.5f);
                }
                else
                {

                    carcubefly.transform.rotation = Quaternion.Lerp(carcubefly.transform.rotation, new Quaternion(0, car.transform.rotation.y, car.transform.rotation.z, car.transform.rotation.w), Time.fixedDeltaTime * 3.5f);
                }
            }



            // A restart request snaps carcubefly to the car instead of easing it, unless the race
            // has finished.
            if (CarController.clickrestart && !FinishLvl.isFinish)
            {

                carcubefly.transform.position = car.transform.position;
               

            }
        }

        /// <summary>
        /// Runs after the frame's movement, so carcubefly ends each frame on the car; in normal
        /// races it stops following once FinishLvl.isFinish is set.
        /// </summary>
        void LateUpdate()

        {
            if (FinishLvl.isFinish == false || PlayerPrefs.GetString("do_tuto") == "true" || PlayerPrefs.GetString("do_training") == "true" )
            {
                carcubefly.transform.position = car.transform.position;
            }

        }
    }
}
