/*
 * Each frame sets this object's z scale to 1.2 while the watched car is tilted past a threshold,
 * and to 0.59 otherwise. It watches CarMain while that is active in the hierarchy, and CarSpace
 * otherwise.
 */
using UnityEngine;

public class SpeedEffectRotate : MonoBehaviour
{
    public GameObject CarMain;
    public GameObject CarSpace;
    // Update is called once per frame
    public void Update()
    {
        if(CarMain.activeInHierarchy == true)
        {
            // rotation.z is a quaternion component; for a roll about z alone it is sin(angle/2),
            // so ±0.15 is about 17 degrees, and a 30 degree roll gives about 0.26.
            if(CarMain.transform.rotation.z > 0.15 || CarMain.transform.rotation.z < -0.15)
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1.2f);
            }
            else
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 0.59f);
            }
        }
        else
        {
                if(CarSpace.transform.rotation.z > 0.15 || CarSpace.transform.rotation.z < -0.15)
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 1.2f);
            }
            else
            {
                transform.localScale = new Vector3(transform.localScale.x, transform.localScale.y, 0.59f);
            }
        }
    }
}
