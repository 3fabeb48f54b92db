/*
 * Switches the garage between car, boost and chest panels by polling the static click flags of
 * ChooseGarageCanvas in Update. Each set flag activates its panel, hides the others and is
 * cleared, so one click applies once. If several flags are set in one frame, the chest check runs
 * last and wins.
 */
using UnityEngine;

public class appliChoose : MonoBehaviour
{
   
    public GameObject choosecar, chooseboost;
    public GameObject[] choosecoffre;
    public GameObject BoostTurbo;
    public GameObject canvas_select;
    public GameObject supportgarage;
    /// <summary>
    /// Starts on the car panel with the others hidden; choosecoffre needs at least two elements.
    /// canvas_select stays off until Start, which runs after every Awake in the scene.
    /// </summary>
    public void Awake()
    {
        choosecar.SetActive(true);
        chooseboost.SetActive(false);
        BoostTurbo.SetActive(false);
        canvas_select.SetActive(false);
        choosecoffre[0].SetActive(false);
        choosecoffre[1].SetActive(false);
        
        
        
    }
    public void Start()
    {
        canvas_select.SetActive(true);
    }
    void Update()
    {
        if (ChooseGarageCanvas.clickcar == true)
        {
            // Turning canvas_select off and on within one frame gives its components fresh
            // OnDisable and OnEnable calls.
            canvas_select.SetActive(false);
            choosecar.SetActive(true);
            chooseboost.SetActive(false);
            BoostTurbo.SetActive(false);
            choosecoffre[0].SetActive(false);
            choosecoffre[1].SetActive(false);
            supportgarage.SetActive(true);
            canvas_select.SetActive(true);
            ChooseGarageCanvas.clickcar = false;
        }
        if (ChooseGarageCanvas.clickboost == true)
        {
            canvas_select.SetActive(false);
            choosecar.SetActive(false);
            chooseboost.SetActive(true);
            BoostTurbo.SetActive(true);
            choosecoffre[0].SetActive(false);
            choosecoffre[1].SetActive(false);
            supportgarage.SetActive(true);
            canvas_select.SetActive(true);
            ChooseGarageCanvas.clickboost = false;
        }
        if (ChooseGarageCanvas.clickcoffre == true)
        {
            canvas_select.SetActive(false);
            supportgarage.SetActive(false);
            choosecar.SetActive(false);
            chooseboost.SetActive(false);
            BoostTurbo.SetActive(false);
            choosecoffre[0].SetActive(true);
            choosecoffre[1].SetActive(true);
            canvas_select.SetActive(true);
            ChooseGarageCanvas.clickcoffre = false;
        }
        

    }
}
