/*
 * On awake, turns this object about its vertical axis to a randomly chosen right angle.
 */
using UnityEngine;

public class EnvRandomRotation : MonoBehaviour
{
    public GameObject env;

    void Awake()
    {
        int[] rotate = { 0, 90, 180, 270 };
        int nbalea = Random.Range(1, 1000);
        int alea = nbalea % 4;
        transform.localRotation = Quaternion.Euler(0, rotate[alea], 0);

      

    }

}
