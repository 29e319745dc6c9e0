/*
 * Reloads scenes from the end-of-run UI and posts the player's progress to a server when a static
 * flag is raised and the progress beats the stored score. Update polls the flag each frame. The
 * nickname comes from a persistent object looked up in Start, so that object must exist in the
 * scene when Start runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour
{

    public string SetScriptPath;
    public string SlackLink;
    public GameObject LoadingWin;

    private float ScoreRec;
    /// <summary>
    /// Set elsewhere. Update clears it after one check, so each time it is raised there is at most
    /// one comparison and upload.
    /// </summary>
    public static bool check;
    private GameObject DontDestroyNickName;


    private void Start()
    {
        DontDestroyNickName = GameObject.Find("DontDestroyNickName");
    }

    private void Update()
    {
        if (check)
        {
            ScoreRec = progress.procent;
            // Only a strictly higher value is sent: a stored 40 and progress 55 starts the upload,
            // while 40 and 40 does not.
            if (ScoreRec > GetUserOldScore.DataScores)
            {
                StartCoroutine(SetScore());
            }
            check = false;
        }
    }


    public void RestartJust(string sceneName)
    {
        LoadingWin.SetActive(true);
        SceneManager.LoadScene(sceneName);
    }

    public void RestartGame(string sceneName)
    {
        LoadingWin.SetActive(true);
        // The saved position and timer keys are zeroed before planet1 is loaded.
        PlayerPrefs.SetFloat("SavePosX", 0);
        PlayerPrefs.SetFloat("SavePosY", 0);
        PlayerPrefs.SetFloat("SavePosZ", 0);
        PlayerPrefs.SetFloat("timer", 0);
        SceneManager.LoadScene("planet1");
    }

    public IEnumerator SetScore()
    {
        WWWForm form = new WWWForm();
        form.AddField("Name", "" + DontDestroyNickName.GetComponent<UserLoginDontDestroy>().username);
        form.AddField("score", "" + ScoreRec);

        using (WWW www = new WWW(SetScriptPath, form))
        {
            yield return www;
        }
    }

    public IEnumerator Slack()
    {
        WWWForm form = new WWWForm();
        form.AddField("Name", "" + DontDestroyNickName.GetComponent<UserLoginDontDestroy>().username);
        // Unlike SetScore, the score is sent rounded to no decimals, so 55.7 is sent as 56.
        form.AddField("score", "" + ScoreRec.ToString("f0"));

        using (WWW www = new WWW(SlackLink, form))
        {
            yield return www;
        }
    }
}
