using System.Collections;
using UnityEngine;

/// <summary>
/// Fetches the player's best score so far at level start. Restart posts only a higher one.
/// </summary>
public class GetUserOldScore : MonoBehaviour
{
    public static float DataScores;
    public string GetScriptPath;

    IEnumerator Start()
    {
        WWWForm form = new WWWForm();
        form.AddField("Name", "" + GameObject.Find("DontDestroyNickName").GetComponent<UserLoginDontDestroy>().username);

        using (WWW www = new WWW(GetScriptPath, form))
        {
            yield return www;
            float score;
            // An answer that is not a number leaves the old value.
            if (float.TryParse(www.text, out score))
            {
                DataScores = score;
            }
        }
    }
}
