/*
 * Destroys the objects tagged as the loading canvas and loading camera on awake.
 */
using UnityEngine;


public class DestroyLoaderObject : MonoBehaviour
{
    void Awake()
    {
        Destroy(GameObject.FindGameObjectWithTag("loading_canvas"));
        Destroy(GameObject.FindGameObjectWithTag("load_camera"));
    }
}
