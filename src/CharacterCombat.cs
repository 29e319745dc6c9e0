/*
 * Keeps the player's combat state in static fields (health, isdead, ispause, the kick flags) that
 * enemies and spells change directly. Update turns those changes into the health bar, kick sounds
 * and a one-time death sequence. Attack arms the weapon collider for half a second through a
 * coroutine. Pause and Play toggle the shared pause flag. Trigger contacts handle hazards,
 * potions, checkpoints and scene changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class CharacterCombat : MonoBehaviour
{
    private float attackTimer;

    public Animator PlayerAnimation;
    public GameObject Trail;
    public GameObject Weapon;

    /// <summary>
    /// Static so enemies can subtract from it without a reference. Start sets it from
    /// PlayerData.health, which also serves as the maximum for the bar and for potions.
    /// </summary>
    public static float health;

    public Image HealthConvas;
    public Animator DeadWindow;

    public Animator Camera;

    public AudioSource PlayerKick;
    public AudioSource DaggerKick;

    /// <summary>
    /// One-shot flags set by enemies. Update plays the matching sound and clears the flag, so
    /// several hits in one frame give a single sound.
    /// </summary>
    public static bool axeKick;
    public static bool daggerKick;
    public ParticleSystem HealParticle;
    public ParticleSystem ManaParticle;
    private ParticleSystem EnemyParicle;

    public static bool ispause;

    private AudioSource PlayerAudio;
    [Header("Character Audio")]
    public AudioClip PlayerAttack1;
    public AudioClip PlayerAttack2;
    private AudioSource WeaponAudio;

    [Header("Weapon Swing Audio")]
    public AudioClip WeaponAudioSwing1;
    public AudioClip WeaponAudioSwing2;

    [Header("Other Audio")]
    public AudioClip kickAxe;
    public AudioClip kickDagger;
    public AudioClip death;
    public AudioClip HealMana;

    private float healthOld;

    public GameObject LoadingCanvas;
    public GameObject ControllerUI;

    public static bool isdead;
    // Use this for initialization
    void Start()
    {
        health = PlayerData.health;
        healthOld = health;
        PlayerAudio = GetComponent<AudioSource>();
        // Static fields outlive scene loads, so each new player resets isdead and ispause here.
        isdead = false;
        WeaponAudio = Weapon.GetComponent<AudioSource>();
        Debug.Log(health);
        ispause = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (health != healthOld)
        {
            // The bar shows health as a fraction of PlayerData.health, so 30 of 120 fills a
            // quarter. It is redrawn only when health differs from healthOld.
            HealthConvas.fillAmount = health / PlayerData.health;
            healthOld = health;
        }

        if (attackTimer > 0)
        {
            attackTimer -= Time.deltaTime;
        }
        else
        {
            attackTimer = 0;
        }

        if (axeKick)
        {
            PlayerKick.clip = kickAxe;
            PlayerKick.Play();
            axeKick = false;
        }

        if (daggerKick)
        {
            DaggerKick.clip = kickDagger;
            DaggerKick.Play();
            daggerKick = false;
        }

        // Runs once, guarded by isdead. That flag also stops CharacterMechanics movement and enemy
        // chasing. Death shows the dead window after 1.5 s.
        if(health <= 0 && !isdead)
        {
            PlayerAudio.clip = death;
            PlayerAudio.Play();
            PlayerAnimation.SetTrigger("death");
            Restart.check = true;
            isdead = true;
            ControllerUI.SetActive(false);
            Handheld.Vibrate();
            StartCoroutine(Death());
        }

        if (Time.frameCount % 30 == 0) System.GC.Collect();
    }

    public void Attack()
    {
        // A swing picks one of two voice, swing and animation sets at random, enables the weapon
        // collider and sets a 0.7 s cooldown. TakeDamage disables the collider after 0.5 s, so
        // hits only register in that window.
        if(attackTimer <= 0)
        {
            int randomAudio = Random.Range(0, 2);

            Trail.SetActive(true);
            if (randomAudio == 0)
            {
                PlayerAudio.clip = PlayerAttack1;
                WeaponAudio.clip = WeaponAudioSwing1;
                PlayerAnimation.SetTrigger("attack1");
            }
            else
            {
                PlayerAudio.clip = PlayerAttack2;
                WeaponAudio.clip = WeaponAudioSwing2;
                PlayerAnimation.SetTrigger("attack2");
            }
            PlayerAudio.Play();
            WeaponAudio.Play();
            Weapon.GetComponent<BoxCollider>().enabled = true;

            StartCoroutine(TakeDamage());
            attackTimer = 0.7f;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Spirit")
        {
            Destroy(other.gameObject);
            // Destroy takes effect at the end of the frame, so the SpiritAI damage can still be
            // read after it in the same call.
            health -= other.GetComponent<SpiritAI>().damage;
        }
        if (other.tag == "knife_colum")
        {
            health = 0;
        }

        switch (other.tag)
        {
            case "boatleHealth":
                PlayerAudio.clip = HealMana;
                // Potions refill to the PlayerData maxima rather than adding a fixed amount.
                health = PlayerData.health;
                HealParticle.Play();
                PlayerAudio.Play();
                Destroy(other.gameObject);
                break;
            case "boatleMana":
                PlayerAudio.clip = HealMana;
                CharacterSpells.manaInGame = PlayerData.mana;
                ManaParticle.Play();
                PlayerAudio.Play();
                Destroy(other.gameObject);
                break;
            case "progresspoint":
                // The checkpoint number goes into progress.value and into PlayerPrefs under
                // progressValue, so it persists between sessions.
                progress.value = other.gameObject.GetComponent<ProgressPoint>().pointnumber;
                PlayerPrefs.SetFloat("progressValue", progress.value);
                progress.check = true;
                Restart.check = true;
                break;
            case "nextlevel":   
                LoadingCanvas.SetActive(true);
                SceneManager.LoadScene("planet1-part2");
                break;
            case "prevlevel":
                LoadingCanvas.SetActive(true);
                // CharacterMechanics.Start reads this saved position in the loaded scene and
                // places the player there instead of the scene's start.
                PlayerPrefs.SetFloat("SavePosX", -116.21f);
                PlayerPrefs.SetFloat("SavePosY", -22.05f);
                PlayerPrefs.SetFloat("SavePosZ", 19.5f);
                SceneManager.LoadScene("planet1");
                break;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "enemy_fire")
        {
            // Costs one health per physics step of overlap, so the rate follows the fixed
            // timestep: 50 per second at 0.02 s.
            health--;
        }
    }

    IEnumerator TakeDamage()
    {
        yield return new WaitForSeconds(0.5f);
        Weapon.GetComponent<BoxCollider>().enabled = false;
        Trail.SetActive(false);
        Camera.SetTrigger("attack");
    }

    IEnumerator Death()
    {
        yield return new WaitForSeconds(1.5f);
        DeadWindow.SetTrigger("dead");
    }

    public void Pause()
    {
        // Only the animator flag and ispause change, and enemies read ispause to stop chasing.
        // Time.timeScale is not touched.
        DeadWindow.SetBool("pause", true);
        ispause = true;
    }

    public void Play()
    {
        DeadWindow.SetBool("pause", false);
        ispause = false;
    }

}
