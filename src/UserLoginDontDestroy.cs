/*
 * Holds the username on an object kept alive across scene loads.
 */
using UnityEngine;

public class UserLoginDontDestroy : MonoBehaviour {

    public string username;

	void Start () {
        DontDestroyOnLoad(gameObject);
	}

}
