/*
 * Shows progress.procent as a whole-number percentage and rewrites the text only when the value
 * changes, so 42.6 shows as 43%.
 */
using UnityEngine;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
    public Text timerText;
    private float oldProc;

    private void Start()
    {
        oldProc = 0;
    }

    void Update () {
        if (progress.procent != oldProc)
        {
            timerText.text = progress.procent.ToString("f0") + "%";
            oldProc = progress.procent;
        }
    }
}
