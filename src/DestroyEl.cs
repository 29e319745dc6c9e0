using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The damage popup: shows Damage and removes itself after a second.
/// </summary>
public class DestroyEl : MonoBehaviour
{
    public string Damage;

    void Start()
    {
        GetComponent<Text>().text = Damage;
        Destroy(gameObject, 1);
    }
}
