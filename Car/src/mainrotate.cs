using UnityEngine;

/// <summary>
/// Forces landscape and slowly turns the menu base object about its vertical axis.
/// </summary>
public class mainrotate : MonoBehaviour
{

    public GameObject mainrotation;

    private void Awake()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        // un gameobject a attraper dans la scene qui est la base de rotation des menus.
        mainrotation = GameObject.FindGameObjectWithTag("mainrotation");


    }

    /// <summary>
    /// Scaled by fixedDeltaTime, so it turns 2 degrees per second. A full turn takes 180 seconds.
    /// </summary>
    void FixedUpdate()
    {

        // l'objet à attraper qui tourne comme les autres objets.
        mainrotation.transform.Rotate(Vector3.up * Time.fixedDeltaTime * 2);
    }
}
