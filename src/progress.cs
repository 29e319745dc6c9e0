using UnityEngine;

/// <summary>
/// The checkpoint reached (value) and its percent of all checkpoints (procent). Setting check makes
/// Update work the percent out again.
/// </summary>
public class progress : MonoBehaviour
{
    public static float value;
    public static float procent;
    public static bool check;

    public float points;

    void Start()
    {
        value = PlayerPrefs.GetFloat("progressValue");
    }

    void Update()
    {
        if (check)
        {
            procent = value / points * 100;
            check = false;
        }
    }
}
