/*
 * Checks a chosen in-game name and, if it is valid, posts it with the user id to the server to
 * create the account. ValidationForm filters the input, then starts the CreationCompte coroutine,
 * which stores the resulting pseudo in GoogleID and hides the creation panel. Update copies the
 * name to the outline text and colors it by length every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class creatAcountInput : MonoBehaviour
{
    public Text DisplayPseudo;
    public Text DisplayPseudo_contour;
    public InputField InputPseudo;
    public string affpseudo;

    /// <summary>
    /// Filled in Start; any name containing one of these strings is refused.
    /// </summary>
    public string[] InvalidChar;

    public string retourData;

    public GameObject loading_anim;
    /// <summary>
    /// Counts the entries checked in ValidationForm; reaching InvalidChar.Length means no entry
    /// matched.
    /// </summary>
    int i;


    IEnumerator CreationCompte()
    {
        loading_anim.SetActive(true);
        WWWForm form = new WWWForm();

        form.AddField("id_user", GoogleID.IDuser);

        form.AddField("pseudo", DisplayPseudo.text);

        UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Post("http://www.game-server.example/login.php", form);

        yield return www.SendWebRequest();

        if (www.isNetworkError || www.isHttpError)
            Debug.Log(" Send Datas Error " + www.error);
        else
        {
            // Trimmed so stray whitespace around the reply does not break the comparison below.
            retourData = www.downloadHandler.text.Trim();

            Debug.Log(retourData);

            if (retourData == "user_deja_existant")
            {
                GoogleID.firstco = false;
                DisplayPseudo.color = new Color(0, 0.5f, 0, 1);
                yield return new WaitForSeconds(1.5f);
                GoogleID.pseudo = DisplayPseudo.text;
                GameObject.FindGameObjectWithTag("create_account").SetActive(false);
            }
            else
            {
                // Keeps the text before the first underscore; for example, a reply of Bob_12 gives
                // Bob.
                GoogleID.pseudo = retourData.Split('_')[0];
                GoogleID.rank = "0";
                DisplayPseudo.color = new Color(0, 0.5f, 0, 1);
                yield return new WaitForSeconds(1.5f);
                GoogleID.firstco = false;
                GameObject.FindGameObjectWithTag("create_account").SetActive(false);
            }
        }
        // Reached after either reply branch and after a failed request.
        loading_anim.SetActive(false);
    }



    public void Start()
    {
        i = 0;
        InvalidChar = new string[] { " ", "_", "\"", "'", "^", "$", "@", "\\", "/", ";", ",", "ù", "%", "~", "!", "&", "|", ".", "#", "(", ")", "{", "}", "[", "]", "ç", "ù", "*" };
    }
    public void ValidationForm()
    {
        i = 0;


        affpseudo = InputPseudo.text;
        if (affpseudo != "Name in game" && affpseudo.Length >= 3 && affpseudo.Length <= 10)
        {
            foreach (string x in InvalidChar)
            {
                i = i + 1;
                if (affpseudo.Contains(x))
                {
                    Debug.Log(x);
                    InputPseudo.text = "Pseudo invalid !";
                    DisplayPseudo.color = Color.red;
                    i = 0;
                    break;
                }
                else if (InvalidChar.Length == i)
                {
                    // Only reached on the last entry with no match; for example, the name Bob
                    // passes all 28 entries and the request starts.
                    StartCoroutine(CreationCompte());
                }
            }
        } else
        {
            InputPseudo.text = "Pseudo invalid !";
            DisplayPseudo.color = Color.red;
        }

    }
    public void Update()
    {
        DisplayPseudo_contour.text = DisplayPseudo.text;
        //Check if pseudo is in right length
        if (DisplayPseudo.text.Length < 3 || DisplayPseudo.text.Length > 10 )
            DisplayPseudo.color = Color.red;

        else
            DisplayPseudo.color = new Color(0,0.6f,0,1);
    }
}
