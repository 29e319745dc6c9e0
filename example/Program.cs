// The start: does the engine's part on the stand-in (stubs/UnityEngine). It builds the scenes in code,
// runs the frames and turns the commands typed on standard input into taps, drags, keys and contacts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Main boots the Menu scene, then runs each line of standard input as one command. The scene
/// builders registered in Boot are called from PlayerLoop.Frame when a load is pending, and every
/// object they create joins PlayerLoop.scene as it is constructed.
/// </summary>
public static class Program
{
    // The score server: the first argument or SCORE_SERVER, else this machine.
    public static string server = Environment.GetEnvironmentVariable("SCORE_SERVER") ?? "http://127.0.0.1:5080";
    /// <summary>
    /// Material source for the wheel in Planet. Each Planet build disposes the previous factory
    /// before making a new one, so loading planet1 and then planet1-part2 leaves just one.
    /// </summary>
    static MaterialFactory factory;

    public static void Main(string[] args)
    {
        if (args.Length > 0)
        {
            server = args[0];
        }
        Boot();
        string line;
        // ReadLine gives null at end of input, which ends the program. An exception from any
        // command, such as one with a missing word (index out of range) or a bad number, prints
        // only its message, and the next line is then read.
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }
    }

    /// <summary>
    /// Reset first clears the static engine state, so Boot can run again in one process and start
    /// from nothing.
    /// </summary>
    public static void Boot()
    {
        PlayerLoop.Reset();
        // Shader.Find returns only shaders named in this set, and Planet asks the material factory
        // for this one.
        Shader.registered.Add("Hidden/MotionVectors");
        // Builders map scene names to the methods that create their objects; both planet scenes
        // share Planet.
        SceneManager.builders["Menu"] = Menu;
        SceneManager.builders["planet1"] = Planet;
        SceneManager.builders["planet1-part2"] = Planet;
        SceneManager.LoadScene("Menu");
        // This zero-length frame lets PlayerLoop.Frame carry out the pending load and build Menu
        // without moving time, so the first command finds its objects. Their Start runs on the
        // next frame.
        PlayerLoop.Frame(0);
    }

    public static void Run(string line)
    {
        // Commands that return inside the switch (wait, stay, show and unknown words) skip the
        // trailing frame. The rest run one frame of 1/60 s after their effect.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0)
        {
            return;
        }
        switch (w[0])
        {
            case "wait":
                // wait seconds: for example, "wait 0.5" runs Math.Round(30) = 30 frames.
                Frames(Number(w[1]), null, null);
                return;
            case "tap":
                // tap object method [word]: calls the method on every script of the active object,
                // passing the optional fourth word as a string to methods that take a parameter.
                Find(w[1]).SendMessage(w[2], w.Length > 3 ? w[3] : null);
                break;
            case "type":
                // type field words: the words after the object name are joined with one space, so
                // runs of spaces in the line collapse.
                Find(w[1]).GetComponent<InputField>().text = string.Join(" ", w.Skip(2));
                break;
            case "drag":
                // drag x y: the screen point goes to the joystick as a press, then a drag. With
                // the joystick at (100, 100) and radius 50, "drag 125 100" gives input (0.5, 0)
                // and "drag 300 100" is clamped to (1, 0).
                var finger = new PointerEventData { position = new Vector2(Number(w[1]), Number(w[2])) };
                Find("Joystick").GetComponent<IPointerDownHandler>().OnPointerDown(finger);
                Find("Joystick").GetComponent<IDragHandler>().OnDrag(finger);
                break;
            case "release":
                // release zeroes the joystick input.
                Find("Joystick").GetComponent<IPointerUpHandler>().OnPointerUp(new PointerEventData());
                break;
            case "key":
                // key name: the name must be a KeyCode member, or Enum.Parse throws. The key stays
                // held until unkey.
                Input.held.Add(Enum.Parse<KeyCode>(w[1]));
                break;
            case "unkey":
                Input.held.Remove(Enum.Parse<KeyCode>(w[1]));
                break;
            case "touch":
                // touch a b: one contact between two active objects, handed to PlayerLoop.Touch.
                PlayerLoop.Touch(Find(w[1]), Find(w[2]));
                break;
            case "stay":
                // stay a b seconds: a is kept inside b's trigger in each frame of the wait.
                Frames(Number(w[3]), Find(w[1]), Find(w[2]));
                return;
            case "show":
                Show(w.Length > 1 ? w[1] : null);
                return;
            default:
                Console.WriteLine("unknown command " + w[0]);
                return;
        }
        // A scene that loads gets one more frame, so that its scripts have started.
        bool load = SceneManager.pending != null;
        // load was read before this frame because Frame clears SceneManager.pending when it builds
        // the new scene.
        PlayerLoop.Frame(1 / 60f);
        if (load)
        {
            PlayerLoop.Frame(1 / 60f);
        }
    }

    /// <summary>
    /// Invariant culture, so "0.5" parses with a dot whatever the machine's locale.
    /// </summary>
    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Only active objects still in the scene are found, so inactive ones and the popup prefabs are
    /// not. The exception reaches Main as "no active object" plus the name.
    /// </summary>
    static GameObject Find(string name) => GameObject.Find(name) ?? throw new ArgumentException("no active object " + name);

    // Frames of 1/60 s; with a and b, a stays inside b's trigger in each.
    static void Frames(float seconds, GameObject a, GameObject b)
    {
        // Math.Round rounds halves to even: seconds * 60 of 2.5 gives 2 frames and 3.5 gives 4.
        for (int i = 0; i < Math.Round(seconds * 60); i++)
        {
            if (a != null)
            {
                // The stay contact is sent before the frame, so that frame's Update already sees
                // it.
                PlayerLoop.Touch(a, b, true);
            }
            PlayerLoop.Frame(1 / 60f);
        }
    }

    static void Show(string name)
    {
        // With no name, prints the loaded scene and each object in PlayerLoop.scene with its
        // position, inactive ones included.
        if (name == null)
        {
            Console.WriteLine("scene " + SceneManager.loaded);
            PlayerLoop.scene.ForEach(o => Console.WriteLine("  " + o.name + " " + o.transform.position));
            return;
        }
        // First throws when no scene object has the name. Unlike Find, it also matches inactive
        // objects.
        GameObject obj = PlayerLoop.scene.First(o => o.name == name);
        Console.WriteLine(obj.name + " tag " + obj.tag + (obj.activeSelf ? " active" : " inactive") + " at " + obj.transform.position);
        // Skip(1) leaves out the Transform, which the GameObject constructor always adds first.
        // Only scripts also list their public fields declared on their own class, static ones
        // included.
        foreach (var c in obj.GetComponents<Component>().Skip(1))
        {
            Console.WriteLine("  " + c);
            foreach (var f in c is MonoBehaviour ? c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly) : new FieldInfo[0])
            {
                Console.WriteLine("    " + f.Name + " = " + f.GetValue(c));
            }
        }
    }

    static GameObject Obj(string name, string tag = "Untagged", bool active = true)
    {
        // The GameObject constructor puts the object into PlayerLoop.scene at once.
        var o = new GameObject(name) { tag = tag };
        o.SetActive(active);
        return o;
    }

    /// <summary>
    /// A new object holding one component of type T; the component is returned.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => Obj(name).AddComponent<T>();

    static GameObject Trigger(string name)
    {
        // The tag equals the name, and the trigger box makes Touch send OnTriggerEnter to both
        // sides.
        GameObject o = Obj(name, name);
        o.AddComponent<BoxCollider>().isTrigger = true;
        return o;
    }

    // Blank placeholders for the sounds a script names.
    static void Clips(MonoBehaviour script)
    {
        // Only public fields of type AudioClip are filled, each clip named after its field.
        foreach (var f in script.GetType().GetFields().Where(f => f.FieldType == typeof(AudioClip)))
        {
            f.SetValue(script, new AudioClip { name = f.Name });
        }
    }

    static GameObject Popup(string name)
    {
        GameObject o = Obj(name);
        o.AddComponent<Text>();
        o.AddComponent<DestroyEl>();
        // Taken out of the scene, the template's DestroyEl.Start never runs, so the template
        // itself is never destroyed. Instantiate copies join the scene and each removes itself
        // after a second.
        PlayerLoop.Prefab(o);
        return o;
    }

    /// <summary>
    /// Builds the objects the start menu uses. CodeText is filled by the type command, and Loading
    /// starts hidden.
    /// </summary>
    static void Menu()
    {
        Obj("DontDestroyNickName").AddComponent<UserLoginDontDestroy>();
        var menu = Obj("StartMenu").AddComponent<StartMenu>();
        menu.CodeText = Add<InputField>("CodeText");
        menu.Loading = Obj("Loading", active: false);
        menu.SetScriptPath = server + "/check";
    }

    /// <summary>
    /// AddComponent calls Awake at once, before the fields below are set. A script's Awake
    /// therefore sees defaults, and only its Start, run on the next frame, sees this wiring.
    /// </summary>
    static void Planet()
    {
        GameObject player = Obj("Player", "Player");
        player.AddComponent<CharacterController>();
        player.AddComponent<AudioSource>();
        var combat = player.AddComponent<CharacterCombat>();
        combat.PlayerAnimation = player.AddComponent<Animator>();
        combat.Trail = Obj("Trail", active: false);
        combat.Weapon = Obj("Weapon", "Weapon");
        combat.Weapon.AddComponent<AudioSource>();
        var blade = combat.Weapon.AddComponent<BoxCollider>();
        blade.isTrigger = true;
        // The blade starts disabled, so Touch ignores it until a script enables its collider.
        blade.enabled = false;
        combat.HealthConvas = Add<Image>("HealthBar");
        combat.DeadWindow = Add<Animator>("DeadWindow");
        combat.PlayerKick = Add<AudioSource>("PlayerKick");
        combat.DaggerKick = Add<AudioSource>("DaggerKick");
        combat.HealParticle = Add<ParticleSystem>("HealParticle");
        combat.ManaParticle = Add<ParticleSystem>("ManaParticle");
        combat.LoadingCanvas = Obj("LoadingCanvas", active: false);
        combat.ControllerUI = Obj("ControllerUI");
        Clips(combat);
        var mechanics = player.AddComponent<CharacterMechanics>();
        mechanics.speedMove = 5;
        mechanics.jumpPower = 10;
        var spells = player.AddComponent<CharacterSpells>();
        spells.Heal = Add<Animator>("HealWindow");
        spells.FireSphereParticle = Obj("FireSphere", "explosion", false);
        spells.FireSphereParticle.AddComponent<BoxCollider>().isTrigger = true;
        spells.ExplosionCooldown = Add<Image>("ExplosionCooldown");
        spells.ManaConvas = Add<Image>("ManaBar");
        spells.HealAudio = Add<AudioSource>("HealAudio");

        GameObject camera = Obj("Main Camera");
        combat.Camera = camera.AddComponent<Animator>();
        camera.AddComponent<CameraScript>().offset = new Vector3(2, 5, -10);
        Obj("CameraTarget").AddComponent<CameraTarget>();
        Obj("PlayerManager").AddComponent<PlayerManager>().Player = player;
        GameObject joystick = Obj("Joystick", "Joystick");
        // Together with radius 50, this sets the drag scale: a point 50 screen units from (100,
        // 100) is full deflection.
        joystick.transform.position = new Vector3(100, 100, 0);
        joystick.AddComponent<MobileController>().radius = 50;
        // Two checkpoints, so progress turns value 1 into procent 1 / 2 * 100 = 50.
        Obj("progress").AddComponent<progress>().points = 2;
        var restart = Obj("Restart").AddComponent<Restart>();
        restart.SetScriptPath = server + "/setscore";
        restart.SlackLink = server + "/slack";
        restart.LoadingWin = Obj("LoadingWin", active: false);
        Obj("GetUserOldScore").AddComponent<GetUserOldScore>().GetScriptPath = server + "/getscore";
        GameObject timer = Obj("Timer");
        timer.AddComponent<Timer>().timerText = timer.AddComponent<Text>();

        GameObject text = Popup("DamageText"), crit = Popup("DamageTextCrit");
        Enemy<EnemyAI>("EnemyAI", new Vector3(20, 0, 0), text, crit);
        Enemy<Enemy2AI>("Enemy2AI", new Vector3(-20, 0, 0), text, crit);
        var boss = Enemy<Boss>("Boss", new Vector3(0, 0, 40), text, crit);
        // Set after Enemy returns, so Boss's Awake ran with its default health, and later code
        // sees 800.
        boss.health = 800;
        boss.healthProgress = Add<Image>("BossHealth");

        GameObject spirit = Trigger("Spirit");
        spirit.transform.position = new Vector3(0, 0, -30);
        spirit.AddComponent<NavMeshAgent>();
        spirit.AddComponent<SpiritAI>().damage = 20;
        Trigger("boatleHealth");
        Trigger("boatleMana");
        Trigger("progresspoint").AddComponent<ProgressPoint>().pointnumber = 1;
        Trigger("nextlevel");
        Trigger("prevlevel");
        Trigger("knife_colum");
        Trigger("enemy_fire");
        // Neither trap collider is a trigger, so Touch with another non-trigger collider zeroes
        // the velocity of each rigidbody on both objects and sends OnCollisionEnter.
        GameObject trap = Obj("trap_1");
        trap.AddComponent<Rigidbody>();
        trap.AddComponent<BoxCollider>();
        trap.AddComponent<trap_1>().rb_Force = new Vector3(0, 0, 5);
        Obj("FinalDoor").AddComponent<finalRoom>();

        // factory is null on the first build, so ?. skips Dispose then.
        factory?.Dispose();
        factory = new MaterialFactory();
        GameObject wheel = Obj("Wheel");
        wheel.AddComponent<Rigidbody>();
        var wheelController = wheel.AddComponent<ExampleWheelController>();
        wheelController.acceleration = 50;
        wheelController.motionVectorRenderer = wheel.AddComponent<Renderer>();
        wheelController.motionVectorRenderer.material = factory.Get("Hidden/MotionVectors");
    }

    /// <summary>
    /// dynamic lets the three enemy classes share this wiring by field name; a class lacking one of
    /// the fields throws RuntimeBinderException at run time. The hit particle sits on its own
    /// object, named after the enemy plus Hit, with its own AudioSource.
    /// </summary>
    static T Enemy<T>(string name, Vector3 at, GameObject text, GameObject crit) where T : MonoBehaviour, new()
    {
        GameObject o = Obj(name, "Enemy");
        o.transform.position = at;
        o.AddComponent<NavMeshAgent>().stoppingDistance = 2;
        o.AddComponent<Animator>();
        o.AddComponent<AudioSource>();
        o.AddComponent<CapsuleCollider>();
        dynamic enemy = o.AddComponent<T>();
        enemy.particleHit = Add<ParticleSystem>(name + "Hit");
        enemy.particleHit.gameObject.AddComponent<AudioSource>();
        enemy.DamaageTextPrefab = text;
        enemy.DamaageTextPrefabCrit = crit;
        Clips(enemy);
        return enemy;
    }
}
