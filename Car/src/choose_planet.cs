/*
 * Picks the world for the next race. Each of the four choice methods saves its number as a string
 * under env_number and swaps the planet canvas for the level canvas. choose_croix only closes the
 * planet canvas.
 */
using UnityEngine;

public class choose_planet : MonoBehaviour
{
    public GameObject canvas_planet;
    public GameObject canvasLvl;

    public void choose_city()
    {
        PlayerPrefs.SetString("env_number", "1");
        canvasLvl.SetActive(true);
        canvas_planet.SetActive(false);
    }

    public void choose_space()
    {
        PlayerPrefs.SetString("env_number", "2");
        canvasLvl.SetActive(true);
        canvas_planet.SetActive(false);
    }

    public void choose_ice()
    {
        PlayerPrefs.SetString("env_number", "3");
        canvasLvl.SetActive(true);
        canvas_planet.SetActive(false);
    }

    public void choose_fantasy()
    {
        PlayerPrefs.SetString("env_number", "4");
        canvasLvl.SetActive(true);
        canvas_planet.SetActive(false);
    }

    public void choose_croix()
    {
        canvas_planet.SetActive(false);
    }
}
