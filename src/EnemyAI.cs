/*
 * Drives an enemy that chases the player with a NavMeshAgent while the player is within
 * lookRadius, and strikes on a cooldown once it is inside stopping distance. Update runs the chase
 * and attack each frame, then runs a death sequence once when health reaches zero. OnTriggerEnter
 * sets attackDamage from the hit source and spawns a floating damage number, then a shared block
 * plays hit effects and subtracts that damage. Start caches the target, agent, audio sources and
 * animator, so it must run before Update uses them.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemyAI : MonoBehaviour
{
    public float lookRadius = 10f;
    private NavMeshAgent agent;
    public Transform target;
    public float attackTime;
    public float health = 100f;
    public float Damage = 10f;
    public ParticleSystem particleHit;
    public GameObject DamaageTextPrefab;
    public GameObject DamaageTextPrefabCrit;
    private bool isdead;
    private AudioSource EnemyAudio;
    private AudioSource HitAudio;
    private float attackDamage;
    private Animator CharAnim;


    [Header("Enemy Audio")]
    public AudioClip EnemyAttack1;
    public AudioClip EnemyAttack2;
    public AudioClip KickAudio;
    public AudioClip DeathAudio;
    public AudioClip HitAudio1;
    public AudioClip HitAudio2;

    void Start()
    {
        // This relies on PlayerManager.instance having been assigned in that component's Awake,
        // which Unity runs before any Start.
        target = PlayerManager.instance.Player.transform;
        agent = GetComponent<NavMeshAgent>();
        HitAudio = particleHit.gameObject.GetComponent<AudioSource>();
        EnemyAudio = GetComponent<AudioSource>();
        attackDamage = PlayerData.PhysDamage;
        CharAnim = GetComponent<Animator>();
    }

    void Update()
    {

        float distance = Vector3.Distance(target.position, transform.position);

        // The enemy chases only while it is alive and in range, and while the player's static
        // combat flags show neither death nor pause; otherwise the run animation is switched off.
        if (distance <= lookRadius && health >0 && !CharacterCombat.isdead && !CharacterCombat.ispause)
        {
            agent.SetDestination(target.position);
            CharAnim.SetBool("run", true);
            if (distance <= agent.stoppingDistance)
            {
                
                // The integer Range excludes its maximum, so rnd is 0 or 1, picking either attack
                // clip with equal chance.
                int rnd = Random.Range(0, 2);
                CharAnim.SetBool("run", false);
                // attackTime works as a cooldown. At zero or below, an attack fires and adds 1.5
                // seconds. Otherwise it counts down by frame time, but only while the enemy stays
                // in attack range.
                if (attackTime <= 0 && health > 0)
                {
                    if (rnd == 0)
                    {
                        EnemyAudio.clip = EnemyAttack1;
                    }
                    else
                    {
                        EnemyAudio.clip = EnemyAttack2;
                    }
                    CharacterCombat.health -= Damage;
                    CharAnim.SetTrigger("attack");
                    CharacterCombat.axeKick = true;
                    EnemyAudio.Play();
                    attackTime += 1.5f;
                }
                else
                {
                    attackTime -= Time.deltaTime;
                }
            }
        }
        else
        {
            CharAnim.SetBool("run", false);
        }
        // isdead keeps this sequence to a single run. The 10-second delayed Destroy leaves the
        // body in the scene after the death trigger.
        if (health <= 0 && !isdead)
        {
            CharAnim.SetTrigger("dead");
            GetComponent<CapsuleCollider>().enabled = false;
            EnemyAudio.clip = DeathAudio;
            EnemyAudio.Play();
            gameObject.tag = "Untagged";
            agent.enabled = false;
            Destroy(gameObject, 10);
            isdead = true;
        }
    }

    void Facetarget()
    {
        Vector3 direction = (target.position - transform.position).normalized;
        Quaternion lookrotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
        transform.rotation = Quaternion.Slerp(transform.rotation, lookrotation, Time.deltaTime * 5f);
    }
    void OnTriggerEnter(Collider other)
    {
        if (other.tag=="Weapon"&& !isdead)
        {
            // The integer Range gives 0 to 99. With critChance 10, the values 0 to 10 pass, so 11
            // of 100 rolls crit.
            if (Random.Range(0, 100) <= PlayerData.critChance)
            {
                attackDamage = Random.Range(PlayerData.PhysDamage, PlayerData.PhysDamage + 25f);
                // The text is written on the prefab itself before instantiating, so the spawned
                // copy carries this number.
                DamaageTextPrefabCrit.GetComponent<DestroyEl>().Damage = attackDamage.ToString("f0");
                Instantiate(DamaageTextPrefabCrit, this.transform.position, Quaternion.Euler(new Vector3(0, -90, 0)));
            }
            else
            {
                attackDamage = Random.Range(15f, PlayerData.PhysDamage);
                DamaageTextPrefab.GetComponent<DestroyEl>().Damage = attackDamage.ToString("f0");
                Instantiate(DamaageTextPrefab, this.transform.position, Quaternion.Euler(new Vector3(0, -90, 0)));
            }
        }
        if (other.tag == "explosion" && !isdead)
        {
            // Explosions always deal a fixed 80 and use the crit-style text.
            attackDamage = 80;
            DamaageTextPrefabCrit.GetComponent<DestroyEl>().Damage = attackDamage.ToString("f0");
            Instantiate(DamaageTextPrefabCrit, this.transform.position, Quaternion.Euler(new Vector3(0, -90, 0)));
        }

        // Both hit sources share these effects and the health loss, using attackDamage set just
        // above.
        if ((other.tag == "Weapon" && !isdead) || (other.tag == "explosion" && !isdead))
        {
            int rnd = Random.Range(0, 2);
            EnemyAudio.clip = KickAudio;
            EnemyAudio.Play();
            particleHit.Play();
            if (rnd == 0)
            {
                HitAudio.clip = HitAudio1;
            }
            else
            {
                HitAudio.clip = HitAudio2;
            }
            // Health may drop below zero; Update's death check catches it on the next frame.
            health -= attackDamage;
            HitAudio.Play();
        }
    }
    /// <summary>
    /// This draws the chase radius in the editor when the object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, lookRadius);
    }
}
