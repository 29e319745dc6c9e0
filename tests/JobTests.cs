/*
 * Plays the game through text commands, each passed in order to Program.Run, and then checks the
 * scene objects, components and static game state that result. xUnit makes a new instance for
 * every test, so the constructor boots the game and reaches planet1 before each one. The helpers
 * find objects by name in PlayerLoop.scene, and the tests compare positions, animator triggers,
 * audio, colliders and UI fills against numbers worked out from elapsed time. All tests share
 * static state such as CharacterCombat.health, CharacterSpells.manaInGame, PlayerPrefs and the
 * scene list, so they depend on the assembly's disabled test parallelization.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Each job of shared/DESIGN.md played through the example's scenes, as typed into the example.
public class JobTests
{
    public JobTests()
    {
        // Nothing answers here: the menu goes on to planet1.
        Program.server = "http://127.0.0.1:9";
        Program.Boot();
        // The wait lets a frame end, because SceneManager.LoadScene only sets the pending scene
        // and the load happens at the end of the frame.
        Do("type CodeText Ann", "tap StartMenu PlayBtn", "wait 0.1");
    }

    static void Do(params string[] lines) => Array.ForEach(lines, Program.Run);
    /// <summary>
    /// Gives null when no object has that name, which the tests use to assert that an object was
    /// destroyed; Get, At and Script would throw on such a name.
    /// </summary>
    static GameObject Obj(string name) => PlayerLoop.scene.FirstOrDefault(o => o.name == name);
    static T Get<T>(string name) => Obj(name).GetComponent<T>();
    static Vector3 At(string name) => Obj(name).transform.position;
    /// <summary>
    /// Typed dynamic so a test can read and set health on whichever script the object carries
    /// first, without naming its class.
    /// </summary>
    static dynamic Script(string name) => Obj(name).GetComponents<MonoBehaviour>()[0];

    [Fact]
    public void JoystickMovesAndTurnsThePlayerReleaseStopsAndJumpOnlyOnTheFloor()
    {
        // Far to the right of the joystick: the input is clamped to full speed.
        Do("drag 300 100", "wait 1");
        float x = At("Player").x;
        // One second of full speed ends near x = 5, which puts the speed at about 5 units per
        // second.
        Assert.InRange(x, 5f, 5.2f);
        Assert.Equal(1, Obj("Player").transform.forward.x, 3);
        Do("release", "wait 0.5");
        // After release the player does not drift: x is exactly where it was.
        Assert.Equal(x, At("Player").x);

        Do("tap Player Jump");
        float y = At("Player").y;
        Assert.True(y > 0);
        Assert.Contains("jump", Get<Animator>("Player").triggers);
        Get<Animator>("Player").triggers.Clear();
        Do("wait 0.2", "tap Player Jump");
        Assert.True(At("Player").y > y);
        // A second tap while still airborne raises no new jump trigger.
        Assert.DoesNotContain("jump", Get<Animator>("Player").triggers);
        Do("wait 3");
        // Three seconds are enough to land back on the floor at y = 0.
        Assert.Equal(0, At("Player").y);
    }

    [Fact]
    public void AttackSwingsAndAWeaponHitTakesTheDamageThePopupShows()
    {
        Do("tap Player Attack");
        var swing = Get<Animator>("Player").triggers;
        Assert.True(swing.Contains("attack1") || swing.Contains("attack2"));
        Assert.True(Get<AudioSource>("Player").isPlaying && Get<AudioSource>("Weapon").isPlaying);
        Assert.True(Get<BoxCollider>("Weapon").enabled);
        foreach (var enemy in new[] { "EnemyAI", "Enemy2AI", "Boss" })
        {
            float health = Script(enemy).health;
            Do("touch Weapon " + enemy);
            // The newest scene object is the damage popup, and its text is the health lost,
            // rounded to a whole number by "f0".
            Assert.Equal((health - Script(enemy).health).ToString("f0"), PlayerLoop.scene.Last().GetComponent<Text>().text);
        }
        Do("wait 0.4");
        // At 0.4 s the swing is still live; the tap after the 0.5 s mark leaves the collider off,
        // and the tap 0.2 s later turns it on again.
        Assert.True(Get<BoxCollider>("Weapon").enabled);
        Do("wait 0.1", "tap Player Attack");
        Assert.False(Get<BoxCollider>("Weapon").enabled);
        Do("wait 0.2", "tap Player Attack");
        Assert.True(Get<BoxCollider>("Weapon").enabled);
        Assert.Contains(PlayerLoop.scene, o => o.name.EndsWith("(Clone)"));
        Do("wait 0.3");
        // The cloned objects made by the hits are gone 0.3 s later.
        Assert.DoesNotContain(PlayerLoop.scene, o => o.name.EndsWith("(Clone)"));
    }

    [Fact]
    public void SpellsCostManaAndDoNothingWithTooLittle()
    {
        CharacterCombat.health = 50;
        Do("tap Player HealSpell", "wait 1");
        // Mana starts at 100 and the heal costs 20.
        Assert.Equal(80, CharacterSpells.manaInGame);
        // Healing runs over time: one second raises 50 to about 55.
        Assert.InRange(CharacterCombat.health, 55f, 55.2f);
        CharacterCombat.health = 99;
        Do("wait 0.5");
        // Healing stops at the 100 cap instead of going past it.
        Assert.InRange(CharacterCombat.health, 100f, 100.1f);
        Assert.False(Get<AudioSource>("HealAudio").isPlaying);

        Do("tap Player FireSphere");
        // The fire sphere costs 40 (80 to 40), and the mana bar fill shows 40 / 100 = 0.4.
        Assert.Equal(40, CharacterSpells.manaInGame);
        Assert.True(Obj("FireSphere").activeSelf);
        Assert.Equal(0.4f, Get<Image>("ManaBar").fillAmount, 3);
        Assert.Equal(1, Get<Image>("ExplosionCooldown").fillAmount);
        Do("wait 2", "tap Player FireSphere");
        Assert.False(Obj("FireSphere").activeSelf);
        // During the cooldown a second cast neither shows the sphere nor takes mana.
        Assert.Equal(40, CharacterSpells.manaInGame);

        Do("wait 16");
        CharacterSpells.manaInGame = 10;
        Do("tap Player FireSphere", "tap Player HealSpell");
        // With 10 mana neither spell can be paid for, so mana stays at 10.
        Assert.Equal(10, CharacterSpells.manaInGame);
        Assert.False(Obj("FireSphere").activeSelf);
        Assert.False(Get<AudioSource>("HealAudio").isPlaying);
    }

    [Fact]
    public void PotionsRefillToTheMaximumAndAreUsedUp()
    {
        CharacterCombat.health = 30;
        CharacterSpells.manaInGame = 10;
        Do("touch Player boatleHealth", "touch Player boatleMana");
        Assert.Equal(100, CharacterCombat.health);
        Assert.Equal(100, CharacterSpells.manaInGame);
        Assert.Null(Obj("boatleHealth"));
        Assert.Null(Obj("boatleMana"));
        // Each potion fills its value back to 100 whatever it was, and its pickup object is
        // removed.
        Assert.True(Get<ParticleSystem>("HealParticle").isPlaying && Get<ParticleSystem>("ManaParticle").isPlaying);
    }

    [Theory]
    [InlineData("EnemyAI", "attack", "PlayerKick", "dead")]
    [InlineData("Enemy2AI", "attack", "DaggerKick", "death")]
    public void EnemiesChaseStrikeEveryOneAndAHalfSecondsAndDie(string enemy, string attack, string kick, string death)
    {
        Obj(enemy).transform.position = new Vector3(4, 0, 0);
        Do("wait 1");
        // Starting 4 units off, the enemy stops about 2 units from the player at the origin.
        Assert.InRange(At(enemy).x, 1.9f, 2f);
        Assert.Equal(90, CharacterCombat.health);
        Assert.Contains(Get<Animator>(enemy).triggers, t => t.StartsWith(attack));
        Assert.True(Get<AudioSource>(kick).isPlaying);
        Do("wait 1.5");
        // Each strike costs 10 health: the first lands within a second, the next 1.5 s later.
        Assert.Equal(80, CharacterCombat.health);

        Script(enemy).health = 0;
        Do("wait 0.1");
        Assert.Contains(death, Get<Animator>(enemy).triggers);
        Assert.False(Get<CapsuleCollider>(enemy).enabled);
        Do("wait 10");
        Assert.Null(Obj(enemy));
        // After the death no more strikes land, and ten seconds later the enemy object is removed.
        Assert.Equal(80, CharacterCombat.health);
    }

    [Fact]
    public void EnemyAIIsUntaggedWhenDeadAndEnemy2AIIsHurtOnlyByWeaponAndExplosion()
    {
        Script("EnemyAI").health = 0;
        Do("touch Enemy2AI knife_colum", "touch Enemy2AI enemy_fire", "tap Player FireSphere", "touch FireSphere Enemy2AI");
        Assert.Equal("Untagged", Obj("EnemyAI").tag);
        // Only the weapon and the explosion count against Enemy2AI, so the touches by knife_colum
        // and enemy_fire leave its health unchanged.
        Assert.Equal(20, Script("Enemy2AI").health);
    }

    [Fact]
    public void BossBarShowsHealthOf800AndItsDeathOpensTheFinalDoor()
    {
        Do("touch Boss knife_colum");
        // The knife takes 150 from 800; fire and the explosion then take 230 more, leaving 420.
        Assert.Equal(650, Script("Boss").health);
        Do("touch Boss enemy_fire", "tap Player FireSphere", "touch FireSphere Boss");
        Assert.Equal(420, Script("Boss").health);
        // The bar fill is health over the maximum of 800: 420 / 800 = 0.525.
        Assert.Equal(420 / 800f, Get<Image>("BossHealth").fillAmount);
        Assert.True(Obj("FinalDoor").activeSelf);
        Script("Boss").health = 0;
        Do("wait 0.1");
        Assert.False(Obj("FinalDoor").activeSelf);
    }

    [Fact]
    public void SpiritFollowsCostsItsDamageOnTouchAndAWeaponDestroysIt()
    {
        float distance = Vector3.Distance(At("Spirit"), At("Player"));
        Do("wait 1");
        // In one second the spirit closes about 3.5 units of its distance to the player.
        Assert.InRange(Vector3.Distance(At("Spirit"), At("Player")), distance - 3.6f, distance - 3.4f);
        Do("touch Player Spirit");
        Assert.Equal(80, CharacterCombat.health);
        Assert.Null(Obj("Spirit"));

        // The restart brings the spirit back and health to 100, so the weapon hit shows a kill
        // that costs no health.
        Do("tap Restart RestartJust planet1", "wait 0.1", "tap Player Attack", "touch Weapon Spirit");
        Assert.Null(Obj("Spirit"));
        Assert.Equal(100, CharacterCombat.health);
    }

    [Fact]
    public void FireBurnsEveryStepTrapBouncesBackAndKnivesKill()
    {
        Do("stay Player enemy_fire 0.5");
        // Half a second in the fire costs 30 health.
        Assert.Equal(70, CharacterCombat.health);
        Assert.True(Get<Rigidbody>("trap_1").velocity == new Vector3(0, 0, 5));
        Do("touch trap_1 Player");
        // Touching the player reverses the trap's z velocity from 5 to -5.
        Assert.True(Get<Rigidbody>("trap_1").velocity == new Vector3(0, 0, -5));
        Do("touch Player knife_colum");
        Assert.Equal(0, CharacterCombat.health);
    }

    [Fact]
    public void DeathPlaysHidesControlsVibratesShowsTheWindowAfterOneAndAHalfSecondsAndStopsEnemies()
    {
        var output = new StringWriter();
        // Redirected so the line that the Handheld.Vibrate stub writes to the console can be
        // checked.
        Console.SetOut(output);
        Obj("EnemyAI").transform.position = new Vector3(4, 0, 0);
        CharacterCombat.health = 0;
        Do("wait 1");
        Assert.Contains("death", Get<Animator>("Player").triggers);
        Assert.True(Get<AudioSource>("Player").isPlaying && Get<AudioSource>("Player").clip.name == "death");
        Assert.False(Obj("ControllerUI").activeSelf);
        Assert.Contains("Handheld.Vibrate", output.ToString());
        // One second after death the window's trigger has not fired yet; by 1.6 s it has.
        Assert.DoesNotContain("dead", Get<Animator>("DeadWindow").triggers);
        Do("wait 0.6");
        Assert.Contains("dead", Get<Animator>("DeadWindow").triggers);
        // A dead player stops the enemy, which stays at the x = 4 it was put at.
        Assert.Equal(4, At("EnemyAI").x);
        Assert.Equal(0, CharacterCombat.health);
    }

    [Fact]
    public void EnemiesStopWhilePausedAndGoOnAfterPlay()
    {
        Do("tap Player Pause");
        // The pause shows in the DeadWindow animator's "pause" bool.
        Assert.True(Get<Animator>("DeadWindow").bools["pause"]);
        Obj("EnemyAI").transform.position = new Vector3(4, 0, 0);
        Do("wait 1");
        Assert.Equal(4, At("EnemyAI").x);
        Assert.Equal(100, CharacterCombat.health);
        Do("tap Player Play", "wait 1");
        // After Play the enemy goes on and lands its 10-point strike within a second.
        Assert.Equal(90, CharacterCombat.health);
    }

    [Fact]
    public void CheckpointIsSavedShownAsPercentAndRestoredAfterAReload()
    {
        Do("touch Player progresspoint", "wait 0.1");
        Assert.Equal(1, PlayerPrefs.GetFloat("progressValue"));
        // The first checkpoint is stored as 1 and shown as 50%.
        Assert.Equal("50%", Get<Text>("Timer").text);
        // What a new start of the game has: only PlayerPrefs kept the checkpoint.
        progress.value = 0;
        progress.procent = 0;
        Do("tap Restart RestartJust planet1", "wait 0.1");
        Assert.Equal(1, progress.value);
        Assert.Equal("50%", Get<Text>("Timer").text);
    }

    [Fact]
    public void RestartJustReloadsTheNamedSceneAndRestartGameClearsAndLoadsPlanet1()
    {
        Do("tap Restart RestartJust planet1-part2");
        Assert.Equal("planet1-part2", SceneManager.loaded);
        PlayerPrefs.SetFloat("timer", 42);
        PlayerPrefs.SetFloat("SavePosX", 3);
        Do("tap Restart RestartGame planet1-part2");
        Assert.Equal("planet1", SceneManager.loaded);
        // RestartGame clears every stored pref, and the PlayerPrefs stub gives 0 for a missing
        // key.
        Assert.Equal(0, PlayerPrefs.GetFloat("timer"));
        Assert.Equal(0, PlayerPrefs.GetFloat("SavePosX"));
    }

    [Fact]
    public void NextLevelLoadsPart2AndPrevLevelPutsThePlayerInPlanet1AtTheStoredSpot()
    {
        Do("touch Player nextlevel");
        Assert.Equal("planet1-part2", SceneManager.loaded);
        Do("wait 0.1", "touch Player prevlevel", "wait 0.1");
        Assert.Equal("planet1", SceneManager.loaded);
        Assert.Equal("(-116.21, -22.05, 19.50)", At("Player").ToString());
        Do("tap Restart RestartGame planet1", "wait 0.1");
        // RestartGame also clears the stored spot, so the player starts at the origin.
        Assert.True(At("Player") == Vector3.zero);
    }

    [Fact]
    public void CameraEasesAfterThePlayerAndTargetFollowsSevenBehind()
    {
        Do("drag 300 100", "wait 1");
        Vector3 player = At("Player"), target = At("CameraTarget"), camera = At("Main Camera");
        Assert.Equal(player.x, target.x);
        // The camera target keeps the player's x and stays 7 units behind on z.
        Assert.Equal(player.z - 7, target.z);
        // The camera lags behind the player and has not caught up on x, while its height stays at
        // 5.
        Assert.InRange(camera.x, -1.5f, player.x);
        Assert.Equal(5, camera.y);
    }

    [Fact]
    public void ArrowKeysSpinTheWheelAndItsMotionAmountIsClamped()
    {
        Material material = Get<Renderer>("Wheel").material;
        int motion = Shader.PropertyToID("_MotionAmount");
        Do("key UpArrow", "wait 0.2");
        Assert.Equal(13 / 120f, material.GetFloat(motion), 3);
        Do("wait 1");
        // Holding the key pushes the motion amount up until it stops at 0.25; the down arrow takes
        // it to -0.25.
        Assert.Equal(0.25f, material.GetFloat(motion));
        Do("unkey UpArrow", "key DownArrow", "wait 2");
        Assert.Equal(-0.25f, material.GetFloat(motion));
    }
}
