/*
 * Makes an enemy chase the player each frame through its NavMesh agent, and destroys it when a
 * collider tagged Weapon enters its trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SpiritAI : MonoBehaviour
{

    UnityEngine.AI.NavMeshAgent agent;
    Transform target;
    public float damage;

    void Start()
    {
        // PlayerManager.instance must already be set when this Start runs.
        target = PlayerManager.instance.Player.transform;
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
    }

    void Update()
    {
        agent.SetDestination(target.position);
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Weapon")
        {
            Destroy(gameObject);
        }
    }

}
