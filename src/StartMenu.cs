/*
 * Starts a run from the menu. The typed code is stored as the persistent username, then posted to
 * a server whose reply text picks the next scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartMenu : MonoBehaviour
{
    public InputField CodeText;
    public GameObject Loading;
    public string SetScriptPath;


    public void PlayBtn()
    {
        PlayerPrefs.SetFloat("SavePosX", 0);
        PlayerPrefs.SetFloat("SavePosY", 0);
        PlayerPrefs.SetFloat("SavePosZ", 0);
        // Needs an object named DontDestroyNickName with a UserLoginDontDestroy component in the
        // scene.
        GameObject.Find("DontDestroyNickName").GetComponent<UserLoginDontDestroy>().username = CodeText.text;
        StartCoroutine(SetScore());
    }

    public IEnumerator SetScore()
    {
        Loading.SetActive(true);
        WWWForm form = new WWWForm();
        form.AddField("Name", "" + CodeText.text);

        using (WWW www = new WWW(SetScriptPath, form))
        {
            yield return www;
            print(www.text);
            // Only a reply of exactly "600" loads XteamMenu and sets the two PlayerData fields.
            // Any other text loads planet1.
            if (www.text == "600")
            {
                SceneManager.LoadScene("XteamMenu");
                PlayerData.ads = 1;
                PlayerData.XChest = 1;
            }
            else
            {
                SceneManager.LoadScene("planet1");
            }

        }
    }

}
