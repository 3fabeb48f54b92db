/*
 * Deactivates every object that enters this trigger unless it is named carcube. After 100 physics
 * steps it switches off the object tagged Map_Triggering. circuitLoader goes from false in Awake
 * to true in Start.
 */
using UnityEngine;

public class circuscollider : MonoBehaviour
{
    public static bool circuitLoader;
    public int trigger_frame;

    public void Awake()
    {
        circuitLoader = false;
        trigger_frame = 0;
    }

    public void Start()
    {
        circuitLoader = true;
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name != "carcube")
            other.gameObject.SetActive(false);
    }

    public void FixedUpdate()
    {
        // The counter keeps rising, so this fires once, on the hundredth step.
        if (trigger_frame == 100)
        {
            GameObject.FindGameObjectWithTag("Map_Triggering").SetActive(false);
        }

        trigger_frame++;
    }
}
