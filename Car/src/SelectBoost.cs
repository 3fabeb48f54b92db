/*
 * Button handlers: three of them raise static flags, and ClickSelect saves ChangeBoost.i plus one
 * as the BoostEffect preference, so an index of 0 is stored as "1".
 */
using UnityEngine;

public class SelectBoost : MonoBehaviour
{
    public static bool selectboostplus;
    public static bool selectboostmoins;
    public static bool unlock_boost;

    public void ClickPlus()
    {
        selectboostplus = true;
    }

    public void ClickMoins()
    {
        selectboostmoins = true;
    }

    public void ClickUnlock()
    {
        unlock_boost = true;
    }

    public void ClickSelect()
    {
        PlayerPrefs.SetString("BoostEffect", (ChangeBoost.i + 1).ToString());

        Debug.Log("select" + PlayerPrefs.GetString("BoostEffect"));
    }
}
