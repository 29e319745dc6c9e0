using UnityEngine;

/// <summary>
/// Sits on the final door. Boss sets finalDoor when it dies, and the door opens.
/// </summary>
public class finalRoom : MonoBehaviour
{
    public static bool finalDoor;

    void Start()
    {
        finalDoor = false;
    }

    void Update()
    {
        if (finalDoor)
        {
            gameObject.SetActive(false);
        }
    }
}
