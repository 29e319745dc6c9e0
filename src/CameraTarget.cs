/*
 * Each frame moves this object to the player's x and to the player's z minus 7, keeping its own
 * height; a Lerp factor of 1 returns the end point outright.
 */
using UnityEngine;


public class CameraTarget : MonoBehaviour
{
    private Transform Player;
    void Start()
    {
        Player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Vector3.Lerp(new Vector3(transform.position.x, transform.position.y, transform.position.z - 7), new Vector3(Player.position.x, transform.position.y, Player.position.z - 7),1);
    }
}
