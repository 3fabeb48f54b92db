/*
 * Drives the car each physics step: it turns by the steering given to Move and sets the velocity
 * straight ahead, gated by static flags shared with other scripts. Awake resets every flag,
 * remembers the start pose and hides the get_last object, which must exist with that tag; Start
 * raises StartGame. A restart resets the pose on one step and lowers the flag on the next. A boost
 * lasts six seconds from the last boost started.
 */
using System.Collections;
using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    public class CarController : MonoBehaviour
    {
        public static bool clickrestart;
        public static bool StartGame;
        public static bool ontheroad;
        public static bool BoostUnlimited;
        public static bool isFinish;
        public static bool FailGame;
        public static bool Aff_get_last;
        public static bool boostEnter;
        public static bool cannonBoost;
        public static bool soundTimeCorrectifTraining;
        /// <summary>
        /// When this is 1 while a boost flag is up, one boost timer starts and the value drops back
        /// to 0.
        /// </summary>
        public static int onlyonceboost;
        public static int nb_restart;

        public Rigidbody m_Rigidbody;
        public float vitesse = 60f;
        public float vitesseBoost = 100f;
        public float braquage = 90f;
        private GameObject get_last;
        private carFlyRotate carFly;

        private float direction;
        private Vector3 positionDepart;
        private Quaternion rotationDepart;
        private bool restartVu;
        private int nb_boost;

        /// <summary>
        /// Each call takes a new number, and after six seconds only the latest call lowers the
        /// flags, so a second boost started at t=4 lasts until t=10 instead of ending at t=6.
        /// </summary>
        IEnumerator BoostPower()
        {
            int n = ++nb_boost;
            yield return new WaitForSeconds(6f);
            if (n == nb_boost)
            {
                boostEnter = false;
                cannonBoost = false;
            }
        }

        void Awake()
        {
            m_Rigidbody = GetComponent<Rigidbody>();
            carFly = GetComponent<carFlyRotate>();
            positionDepart = transform.position;
            rotationDepart = transform.rotation;
            StartGame = false;
            isFinish = false;
            FailGame = false;
            Aff_get_last = false;
            clickrestart = false;
            boostEnter = false;
            cannonBoost = false;
            BoostUnlimited = false;
            onlyonceboost = 0;
            nb_restart = 0;
            ontheroad = true;
            get_last = GameObject.FindGameObjectWithTag("get_last");
            get_last.SetActive(false);
        }

        void Start()
        {
            StartGame = true;
        }

        public void Move(float h)
        {
            // Clamped to -1..1, so 2.5 becomes 1.
            direction = h < -1f ? -1f : h > 1f ? 1f : h;
        }

        void FixedUpdate()
        {
            // The step that first sees the flag resets the pose and the motion and skips driving;
            // the next step lowers the flag and drives normally, so scripts reading clickrestart
            // in FixedUpdate see it whatever their order.
            if (clickrestart)
            {
                if (restartVu)// le flag est reste leve un pas entier
                {
                    clickrestart = false;
                    restartVu = false;
                }
                else
                {
                    restartVu = true;
                    transform.position = positionDepart;
                    transform.rotation = rotationDepart;
                    m_Rigidbody.velocity = Vector3.zero;
                    m_Rigidbody.angularVelocity = Vector3.zero;
                    ontheroad = true;
                    return;
                }
            }

            if ((boostEnter || cannonBoost) && onlyonceboost == 1)
            {
                onlyonceboost = 0;
                StartCoroutine(BoostPower());
            }

            if (!ontheroad && carFly != null)
            {
                // This runs only while off the road.
                carFly.RotateController();// en l'air, les touches o/l/k/m tournent la voiture
            }

            if (StartGame && !isFinish && !FailGame && ontheroad)
            {
                // Yaw is direction × braquage degrees per second, e.g. 1 × 90 × 0.02 s = 1.8° per
                // step.
                transform.Rotate(Vector3.up * direction * braquage * Time.fixedDeltaTime);
                // The velocity is set, not added, every step while on the road, so speed stays at
                // 60, or at 100 with any boost, and vertical speed is overwritten as well.
                m_Rigidbody.velocity = transform.forward * (boostEnter || cannonBoost || BoostUnlimited ? vitesseBoost : vitesse);
            }
        }

        void Update()
        {
            if (Aff_get_last)
            {
                get_last.SetActive(true);
                Aff_get_last = false;
            }
        }
    }
}
