/*
 * Lets the player choose between an easy and a normal gameplay mode and stores the choice in
 * PlayerPrefs under "gameplay_mode". Clicking a mode writes it at once and rearranges the two
 * buttons: the chosen one is enlarged and the other is pushed aside. The Valid methods write the
 * mode again and close the panel. Start rebuilds the same layout from the stored value when the
 * scene loads.
 */
using UnityEngine;

public class GameplayManager : MonoBehaviour
{
    public GameObject panneauGameplay;
    public GameObject Easy_mode;
    public GameObject normal;

    public int onlyonce;

    public void AffPanneauGameplay()
    {
        panneauGameplay.SetActive(true);
    }

    /// <summary>
    /// The chosen button goes to scale 1.1 at x = -200 and the other to scale 0.75 at x = 400. Both
    /// take Easy_mode's y and z, so they stay on one row. ClickNormal mirrors this with x = 200 and
    /// x = -400.
    /// </summary>
    public void Clickeasy()
    {
        PlayerPrefs.SetString("gameplay_mode", "easy");
        Easy_mode.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        normal.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        Easy_mode.transform.localPosition = new Vector3(-200, Easy_mode.transform.localPosition.y, Easy_mode.transform.localPosition.z);
        normal.transform.localPosition = new Vector3(400, Easy_mode.transform.localPosition.y, Easy_mode.transform.localPosition.z);
    }

    public void ClickNormal()
    {
        PlayerPrefs.SetString("gameplay_mode", "normal");
        Easy_mode.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
        normal.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
        normal.transform.localPosition = new Vector3(200, Easy_mode.transform.localPosition.y, Easy_mode.transform.localPosition.z);
        Easy_mode.transform.localPosition = new Vector3(-400, Easy_mode.transform.localPosition.y, Easy_mode.transform.localPosition.z);
    }

    public void Valideasy()
    {
        PlayerPrefs.SetString("gameplay_mode", "easy");
        panneauGameplay.SetActive(false);
    }

    public void ValidNormal()
    {
        PlayerPrefs.SetString("gameplay_mode", "normal");
        panneauGameplay.SetActive(false);
    }

    /// <summary>
    /// Closes the panel without writing anything, so a mode already picked with Clickeasy or
    /// ClickNormal stays stored.
    /// </summary>
    public void ExitGameplay()
    {
        panneauGameplay.SetActive(false);
    }

    // Start is called before the first frame update
    void Start()
    {
        // Any stored value other than "easy", including an unset key, falls through to the normal
        // layout.
        if (PlayerPrefs.GetString("gameplay_mode") == "easy")
        {
            Easy_mode.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            normal.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            Easy_mode.transform.localPosition = new Vector3(-200, Easy_mode.transform.localPosition.y, Easy_mode.transform.localPosition.z);
            normal.transform.localPosition = new Vector3(400, Easy_mode.transform.localPosition.y, Easy_mode.transform.localPosition.z);
        }
        else
        {
            Easy_mode.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
            normal.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
            normal.transform.localPosition = new Vector3(200, Easy_mode.transform.localPosition.y, Easy_mode.transform.localPosition.z);
            Easy_mode.transform.localPosition = new Vector3(-400, Easy_mode.transform.localPosition.y, Easy_mode.transform.localPosition.z);

        }
    }

}
