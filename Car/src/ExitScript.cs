/*
 * ClickExit logs a message, then loads the scene named main.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ExitScript : MonoBehaviour
{
    public void ClickExit()
    {
        Debug.Log("clickexit");
        SceneManager.LoadScene("main");
    }
    
}
