using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a placeholder sprite, then replaces it with the thumbnail fetched for GoogleID.IDuser when the
/// download succeeds.
/// </summary>
public class GetProfilPic : MonoBehaviour
{

    public Image imagePic;
    public Sprite pictureprof;
    public int onlyonce;
    IEnumerator GetProfil()
    {
        WWW www = new WWW("https://www.googleapis.com/admin/directory/v1/users/" + GoogleID.IDuser + "/photos/thumbnail");
        yield return www;
        // The rectangle covers the whole downloaded texture, and Vector2.zero puts the pivot at
        // its bottom-left corner.
        if (string.IsNullOrEmpty(www.error))
            imagePic.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), Vector2.zero);
        www.Dispose();
        yield return null;

    }
    // Use this for initialization
    public void Start()
    {
        onlyonce = 0;
    }
    // Update is called once per frame
    public void Update()
    {
        // The onlyonce counter makes the fetch start on the first Update only, and Start resets it
        // to 0.
        if (onlyonce < 1)
        {
            StartCoroutine(GetProfil());
            // The placeholder is set after the coroutine starts, so it shows until the download
            // replaces it.
            imagePic.sprite = pictureprof;
            onlyonce++;
        }

    }

}
