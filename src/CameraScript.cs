/*
 * Makes the camera follow the object tagged Player, easing each frame toward a point offset from
 * it, and only while CharacterCombat.health is above zero.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour
{
    Transform player;
    public float damping = 1.5f;
    public Vector3 offset = new Vector3 (0, 0, 0);
    public bool faceLeft;
    int lastX;

    void Start()
    {
        offset = new Vector3(Mathf.Abs(offset.x), offset.y, offset.z);
        FindPlayer(faceLeft);
    }
    public void FindPlayer (bool playerFaceLeft)
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        lastX = Mathf.RoundToInt(player.position.x);
        transform.position = new Vector3(player.position.x - offset.x, player.position.y + offset.y, player.position.z + offset.z);
    }
    void Update()
    {
        int currentX = Mathf.RoundToInt(player.position.x);
        // Direction is judged on whole units after rounding, so movement that does not cross a
        // rounding boundary leaves faceLeft unchanged.
        if (currentX > lastX) faceLeft = false; 
        else if (currentX < lastX) faceLeft = true;
        lastX = Mathf.RoundToInt(player.position.x);

        if (CharacterCombat.health > 0)
        {

            Vector3 target = new Vector3(player.position.x + offset.x, player.position.y + offset.y, player.position.z + offset.z);
            // Each frame closes a fraction damping × deltaTime of the gap. For example, 1.5 × 0.02
            // moves 3% of the way, so the camera trails and settles smoothly.
            transform.position = Vector3.Lerp(transform.position, target, damping * Time.deltaTime);
        }
    }
}
