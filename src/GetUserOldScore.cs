using UnityEngine;

/// <summary>
/// The player's best score so far. Restart posts only a higher one.
/// </summary>
public class GetUserOldScore : MonoBehaviour
{
    public static float DataScores;
}
