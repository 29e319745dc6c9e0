/*
 * Casts heal and fire-sphere spells from the static manaInGame pool, raising
 * CharacterCombat.health directly. HealSpell starts a heal that Update continues until health
 * reaches PlayerData.health. FireSphere shows a particle object for two seconds and starts a
 * cooldown that ExplosionCooldown displays.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CharacterSpells : MonoBehaviour
{
    public Animator Heal;
    public GameObject FireSphereParticle;
    private Animator Camera;
    public Image ExplosionCooldown;
    public Image ManaConvas;
    
    public static float manaInGame;

    [Header("Spells Audio")]
    public AudioSource HealAudio;

    private float timerExplosion;
    private bool heal;
    // Use this for initialization
    void Start()
    {
        Camera  = GameObject.Find("Main Camera").GetComponent<Animator>();
        manaInGame = PlayerData.mana;
        progress.check = true;
    }

    // Update is called once per frame
    void Update()
    {
        ExplosionCooldown.fillAmount = timerExplosion;
        if (timerExplosion > 0)
        {
            // timerExplosion falls from 1 to 0 over 18 seconds; 9 s after a cast it is 0.5, which
            // is also the cooldown image's fill.
            timerExplosion -= (Time.deltaTime / 18);
        }
        else
        {
            timerExplosion = 0;
        }

        // Heals 5 health per second while active. When health is full, or with no heal running,
        // the else branch hides the effect and stops the audio every frame.
        if (heal && CharacterCombat.health < PlayerData.health)
        {
            CharacterCombat.health += Time.deltaTime * 5;
        }
        else
        {
            Heal.SetTrigger("hide");
            HealAudio.Stop();
            heal = false;
        }
    }

    public void HealSpell()
    {
        if(manaInGame >= 20)
        {
            manaInGame -= 20;
            Heal.ResetTrigger("hide");
            Heal.SetTrigger("show");
            heal = true;
            HealAudio.Play();
        }
    }

    public void FireSphere()
    {
        if (timerExplosion <= 0)
        {
            if (manaInGame >= 40)
            {
                manaInGame -= 40;
                FireSphereParticle.SetActive(true);
                Camera.SetTrigger("firesphere");
                StartCoroutine(DisableFireSphere());
                timerExplosion = 1;
            }
            // The mana bar is only redrawn here, when FireSphere is called off cooldown.
            ManaConvas.fillAmount = manaInGame / PlayerData.mana;
        }
    }

    IEnumerator DisableFireSphere()
    {
        yield return new WaitForSeconds(2);
        FireSphereParticle.SetActive(false);
    }
}
