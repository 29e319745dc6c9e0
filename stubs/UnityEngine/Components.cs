// Stand-in for the Unity engine's built-in components (not rebuilt here): no rendering, no physics solver,
// no navmesh. Each keeps what was set or played and shows it in ToString().
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Animator : Component
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly HashSet<string> triggers = new HashSet<string>();
        public void SetBool(string name, bool value) => bools[name] = value;
        /// <summary>
        /// Triggers stay set until ResetTrigger; Unity's animator also clears a trigger when a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
        public void ResetTrigger(string name) => triggers.Remove(name);
        public override string ToString() => "Animator bools: " + string.Join(" ", bools) + " triggers: " + string.Join(" ", triggers);
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public override string ToString() => "AudioSource " + clip + (isPlaying ? " playing" : "");
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public override string ToString() => "ParticleSystem" + (isPlaying ? " playing" : "");
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public override string ToString() => GetType().Name + (enabled ? " on" : " off") + (isTrigger ? " trigger" : "");
    }

    public class BoxCollider : Collider
    {
    }

    public class CapsuleCollider : Collider
    {
    }

    /// <summary>
    /// Collision carries no data in this stub, unlike Unity's, which gives the other collider,
    /// contacts and impulse.
    /// </summary>
    public class Collision
    {
    }

    // The floor is flat at the height of the first move.
    public class CharacterController : Collider
    {
        public bool isGrounded;
        float? floor;

        public void Move(Vector3 motion)
        {
            floor ??= transform.position.y;
            Vector3 p = transform.position + motion;
            isGrounded = p.y <= floor;
            if (isGrounded)
            {
                p.y = floor.Value;
            }
            transform.position = p;
        }
    }

    public enum ForceMode { Impulse, Acceleration }

    // Mass 1, no gravity: velocity moves the object.
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public float maxAngularVelocity = 7;

        /// <summary>
        /// The mode is ignored and the whole force is added to velocity. In Unity,
        /// ForceMode.Acceleration adds it times the physics time step.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Time.deltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
            {
                angularVelocity = angularVelocity.normalized * maxAngularVelocity;
            }
        }

        internal override void Step(float dt) => transform.position += velocity * dt;
        public override string ToString() => "Rigidbody velocity " + velocity + " angularVelocity " + angularVelocity;
    }

    public class Renderer : Component
    {
        public Material material;
        public override string ToString() => "Renderer " + material;
    }

    public class Shader : Object
    {
        // The shaders the host registered.
        public static readonly HashSet<string> registered = new HashSet<string>();
        static readonly List<string> properties = new List<string>();

        public static Shader Find(string name) => registered.Contains(name) ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!properties.Contains(name))
            {
                properties.Add(name);
            }
            return properties.IndexOf(name);
        }

        internal static string PropertyName(int id) => properties[id];
    }

    public class Material : Object
    {
        public readonly Shader shader;
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats[nameID];
        public override string ToString() => name + string.Concat(floats.Select(f => " " + Shader.PropertyName(f.Key) + "=" + f.Value));
    }
}

namespace UnityEngine.AI
{
    // Moves straight toward the destination at its speed and stops within stoppingDistance.
    public class NavMeshAgent : Component
    {
        public float speed = 3.5f, stoppingDistance;
        Vector3? destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        internal override void Step(float dt)
        {
            Vector3 to = (destination ?? transform.position) - transform.position;
            if (to.magnitude > stoppingDistance)
            {
                transform.position += to.normalized * Math.Min(speed * dt, to.magnitude);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public float fillAmount = 1;
        public override string ToString() => "Image fillAmount " + fillAmount;
    }

    public class Text : Component
    {
        public string text = "";
        public override string ToString() => "Text " + text;
    }

    public class InputField : Component
    {
        public string text = "";
        public override string ToString() => "InputField " + text;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 position;
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}
