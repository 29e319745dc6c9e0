/*
 * Drives a regular NavMesh enemy that chases the player within lookRadius. Within stopping
 * distance it subtracts Damage from CharacterCombat's static health on a 1.5 second cooldown,
 * using one of two random attack animations. Weapon and explosion triggers lower its health. At
 * zero, Update plays the death once and removes the object after ten seconds.
 */
using UnityEngine;

public class Enemy2AI : MonoBehaviour
{
    private UnityEngine.AI.NavMeshAgent agent;
    public Transform target;
    public float lookRadius = 10f;
    public float health = 100f;
    public float Damage = 10f;
    /// <summary>
    /// Cooldown in seconds. At zero or less an attack fires and adds 1.5, and it only ticks down
    /// while the player is within stopping distance.
    /// </summary>
    public float attackTime;

    public ParticleSystem particleHit;

    public GameObject DamaageTextPrefab;
    public GameObject DamaageTextPrefabCrit;

    private bool isdead;
    private bool checkerDead;

    private float attackDamage;

    private AudioSource EnemyAudio;
    private AudioSource HitAudio;

    /// <summary>
    /// Cached in Start and used for every animation call in this class.
    /// </summary>
    private Animator CharAnim;

    [Header("Enemy Audio")]
    public AudioClip EnemyAttack1;
    public AudioClip EnemyAttack2;
    public AudioClip KickAudio;
    public AudioClip DeathAudio;
    public AudioClip HitAudio1;
    public AudioClip HitAudio2;
    // Use this for initialization
    void Start()
    {
        target = PlayerManager.instance.Player.transform;
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        HitAudio = particleHit.gameObject.GetComponent<AudioSource>();
        EnemyAudio = GetComponent<AudioSource>();
        attackDamage = PlayerData.PhysDamage;
        CharAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

        float distance = Vector3.Distance(target.position, transform.position);
        // Chases only while the player is in range, this enemy is alive, and the game is neither
        // over nor paused. Otherwise the else branch stops the run animation.
        if (distance <= lookRadius && health > 0 && !CharacterCombat.isdead && !CharacterCombat.ispause)
        {
            agent.SetDestination(target.position);
            CharAnim.SetBool("run", true);

            if (distance <= agent.stoppingDistance)
            {
                CharAnim.SetBool("run", false);
                //Attack
                if (attackTime <= 0 && health > 0)
                {
                    int enemyAudio = Random.Range(0, 2);
                    if (enemyAudio == 0)
                    {
                        EnemyAudio.clip = EnemyAttack1;
                    }
                    else
                    {
                        EnemyAudio.clip = EnemyAttack2;
                    }
                    
                    // A second independent roll, so either voice clip can pair with either attack
                    // animation. A roll of 1 gives attack1 and 0 gives attack2.
                    int randAttack = Random.Range(0, 2);
                    
                     if(randAttack > 0)
                        CharAnim.SetTrigger("attack1");
                    else
                        CharAnim.SetTrigger("attack2");
                    // daggerKick asks CharacterCombat to play its hit sound on its next Update,
                    // and the damage lands on the shared static health at once.
                    CharacterCombat.daggerKick = true;
                    CharacterCombat.health -= Damage;
                    EnemyAudio.Play();
                    // Adding keeps any overshoot. At -0.02 the next wait is 1.48 s.
                    attackTime += 1.5f;
                }
                else
                {
                    attackTime -= Time.deltaTime;
                }
            }
        }
        else
            CharAnim.SetBool("run", false);

        // isdead makes this run once. Disabling the collider and the agent stops further hits and
        // movement before the delayed Destroy.
        if (health <= 0 && !isdead)
        {
           CharAnim.SetTrigger("death");
            EnemyAudio.clip = DeathAudio;
            EnemyAudio.Play();
            GetComponent<CapsuleCollider>().enabled = false;
            agent.enabled = false;
            Destroy(gameObject, 10);
            isdead = true;
        }
    }

    void Facetarget()
    {
        Vector3 direction = (target.position - transform.position).normalized;
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, Time.deltaTime * 5f);
    }
    private void OnTriggerEnter(Collider other)
    {
        // Hits from the Weapon tag roll a crit first. With a critChance of 10, values 0..10 of
        // Random.Range(0, 100) crit, an 11 in 100 chance.
        if (other.tag == "Weapon" && !isdead)
        {
            if (Random.Range(0, 100) <= PlayerData.critChance)
            {
                // Crits roll from PhysDamage up to PhysDamage + 25. Normal hits below roll from 15
                // up to PhysDamage.
                attackDamage = (Random.Range(PlayerData.PhysDamage, PlayerData.PhysDamage + 25));
                DamaageTextPrefabCrit.GetComponent<DestroyEl>().Damage = attackDamage.ToString("f0");
                Instantiate(DamaageTextPrefabCrit, transform.position, Quaternion.Euler(new Vector3(0, -90, 0)));
            }
            else
            {
                attackDamage = (Random.Range(15, PlayerData.PhysDamage));
                // The text is set on the prefab before Instantiate clones it, and "f0" rounds, so
                // 37.6 shows as 38.
                DamaageTextPrefab.GetComponent<DestroyEl>().Damage = attackDamage.ToString("f0");
                Instantiate(DamaageTextPrefab, transform.position, Quaternion.Euler(new Vector3(0, -90, 0)));
            }
        }

        if (other.tag == "explosion" && !isdead)
        {
            // Explosions deal a flat 80, shown with the normal text prefab.
            attackDamage = 80;
            DamaageTextPrefab.GetComponent<DestroyEl>().Damage = attackDamage.ToString("f0");
            Instantiate(DamaageTextPrefab, transform.position, Quaternion.Euler(new Vector3(0, -90, 0)));
        }

        // Applies the damage chosen above only for the same two tags, with a random hit clip,
        // particles and the knock animation.
        if ((other.tag == "Weapon" && !isdead) || (other.tag == "explosion" && !isdead))
        {
            int randPartAudio = Random.Range(0, 2);
            if (randPartAudio == 0)
            {
                HitAudio.clip = HitAudio1;
            }
            else
            {
                HitAudio.clip = HitAudio2;
            }
            HitAudio.Play();
            particleHit.Play();
            particleHit.gameObject.GetComponent<AudioSource>().Play();
            CharAnim.SetTrigger("knock");
            health -= attackDamage;
        }
    }

    /// <summary>
    /// Editor helper that draws lookRadius as a red wire sphere while the enemy is selected.
    /// </summary>
    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, lookRadius);
    }
}
