/*
 * Gives other scripts the player object through a static instance set in Awake.
 */
using UnityEngine;

public class PlayerManager : MonoBehaviour
{
    #region Singleton
    void Awake()
    {
        instance = this;
    }

    public static PlayerManager instance;

    #endregion

    public GameObject Player;
}
