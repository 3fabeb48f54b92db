/*
 * Downloads an asset bundle and instantiates its main asset. Update starts this once GoogleID
 * reports an authenticated first connection, and the onlyonce flag keeps it from starting again on
 * later frames.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
public class BundleManager : MonoBehaviour
{
   public int onlyonce;

   IEnumerator GetBundle()
    {
        UnityWebRequest bundleLink = UnityWebRequest.GetAssetBundle("http://www.racing-server.example/AllScene.unity3d");

        yield  return bundleLink.SendWebRequest();

        if (!bundleLink.isNetworkError && !bundleLink.isHttpError)
            Instantiate(DownloadHandlerAssetBundle.GetContent(bundleLink).mainAsset);
    }
    public void Start()
    {
        onlyonce = 1;
    }

    public void Update()
    {
        if (GoogleID.isAuthentified==true && onlyonce==1 && GoogleID.firstco==true)
        {
            StartCoroutine(GetBundle());
            onlyonce = 0;
        }
    }

}
