/*
 * Drives a NavMesh boss that chases the player inside lookRadius and hits them on a 1.5 second
 * cooldown once it is within stopping distance. It takes damage from tagged trigger colliders. It
 * reads and writes the static fields on CharacterCombat (health, isdead, ispause, daggerKick) and
 * holds no reference to that component. OnTriggerEnter picks a damage value, shows it and
 * subtracts it. Update then notices health at or below zero and runs the death once, setting
 * finalRoom.finalDoor and destroying the object ten seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Boss : MonoBehaviour
{
    private UnityEngine.AI.NavMeshAgent agent;
    public Transform target;
    public float lookRadius = 10f;
    public float health = 100f;
    public float Damage = 10f;
    /// <summary>
    /// Attack cooldown in seconds. Zero or less allows an attack, and each attack adds 1.5. It only
    /// counts down while the player is within stopping distance.
    /// </summary>
    public float attackTime;

    public Image healthProgress;

    public ParticleSystem particleHit;

    public GameObject DamaageTextPrefab;
    public GameObject DamaageTextPrefabCrit;

    private bool isdead;
    private bool checkerDead;

    private float attackDamage;

    private AudioSource EnemyAudio;
    private AudioSource HitAudio;

    [Header("Enemy Audio")]
    public AudioClip EnemyAttack1;
    public AudioClip EnemyAttack2;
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
    }

    // Update is called once per frame
    void Update()
    {
        // The bar fills by health over 800, so 400 health shows half. Image clamps fillAmount to
        // 0..1, so anything above 800 shows a full bar.
        healthProgress.fillAmount = health / 800;

        float distance = Vector3.Distance(target.position, transform.position);
        if (distance <= lookRadius && health > 0 && !CharacterCombat.isdead && !CharacterCombat.ispause)
        {
            agent.SetDestination(target.position);
            GetComponent<Animator>().SetBool("run", true);

            if (distance <= agent.stoppingDistance)
            {
                GetComponent<Animator>().SetBool("run", false);
                //Attack
                if (attackTime <= 0 && health > 0)
                {
                    // Integer Random.Range excludes its upper bound, so this yields 0 or 1, an
                    // even pick between the two attack clips.
                    int enemyAudio = Random.Range(0, 2);
                    if (enemyAudio == 0)
                    {
                        EnemyAudio.clip = EnemyAttack1;
                    }
                    else
                    {
                        EnemyAudio.clip = EnemyAttack2;
                    }
                    GetComponent<Animator>().SetTrigger("attack");
                    // The hit reaches the player only through statics. daggerKick makes
                    // CharacterCombat play its hit sound on its next Update, and health drops by
                    // Damage immediately.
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
            GetComponent<Animator>().SetBool("run", false);

        // Runs once because isdead is set at the end. Disabling the collider stops further trigger
        // hits from landing.
        if (health <= 0 && !isdead)
        {
            GetComponent<Animator>().SetTrigger("dead");
            EnemyAudio.clip = DeathAudio;
            EnemyAudio.Play();
            GetComponent<CapsuleCollider>().enabled = false;
            finalRoom.finalDoor = true;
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
    /// <summary>
    /// The tag blocks below only choose attackDamage and spawn a floating number. The final block
    /// applies it and plays the hit feedback.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if(other.tag == "knife_colum" || other.tag == "enemy_fire") 
        {
            attackDamage = 150;
            // The text is written onto the prefab before Instantiate clones it. "f0" rounds to a
            // whole number, so 37.6 shows as 38.
            DamaageTextPrefabCrit.GetComponent<DestroyEl>().Damage = attackDamage.ToString("f0");
            Instantiate(DamaageTextPrefabCrit, transform.position, Quaternion.Euler(new Vector3(0,-90, 0)));
        }

        if (other.tag == "Weapon" && !isdead)
        {
            // Random.Range(0, 100) gives 0 to 99, so a critChance of 10 matches 0..10, an 11 in
            // 100 chance.
            if (Random.Range(0, 100) <= PlayerData.critChance)
            {
                // Crits start at PlayerData.PhysDamage, where normal hits end, and normal hits
                // start at 15.
                attackDamage = (Random.Range(PlayerData.PhysDamage, PlayerData.PhysDamage + 25));
                DamaageTextPrefabCrit.GetComponent<DestroyEl>().Damage = attackDamage.ToString("f0");
                Instantiate(DamaageTextPrefabCrit, transform.position, Quaternion.Euler(new Vector3(0, -90, 0)));
            }
            else
            {
                attackDamage = (Random.Range(15, PlayerData.PhysDamage));
                DamaageTextPrefab.GetComponent<DestroyEl>().Damage = attackDamage.ToString("f0");
                Instantiate(DamaageTextPrefab, transform.position, Quaternion.Euler(new Vector3(0, -90, 0)));
            }
        }

        if (other.tag == "explosion" && !isdead)
        {
            attackDamage = 80;
            DamaageTextPrefabCrit.GetComponent<DestroyEl>().Damage = attackDamage.ToString("f0");
            Instantiate(DamaageTextPrefabCrit, transform.position, Quaternion.Euler(new Vector3(0, -90, 0)));
        }

        // Repeats the tag tests so that health only drops after one of them set attackDamage. A
        // tag matching none leaves health untouched.
        if ((other.tag == "Weapon" && !isdead) || (other.tag == "explosion" && !isdead) || (other.tag == "knife_colum") || (other.tag == "enemy_fire" && !isdead))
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
            GetComponent<Animator>().SetTrigger("hit");
            health -= attackDamage;
        }
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, lookRadius);
    }
}
