// Stand-in for Unity's built-in components (colliders, character controller, rigidbody, navigation
// agent, animation, animator, audio, camera), written for this project. No physics, path finding,
// rendering or sound is simulated: agents walk straight, clips last one second, audio is printed.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider : Collider { }

    /// <summary>Moves its object on the ground plane y = 0; no ground is simulated.</summary>
    public class CharacterController : Collider
    {
        public void Move(Vector3 motion)
        {
            Vector3 moved = transform.position + motion;
            moved.y = 0;
            transform.position = moved;
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0, -9.81f, 0);
    }

    public class Collision
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }

    /// <summary>Walks its object straight toward the destination until within the stopping distance.</summary>
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        bool hasDestination, stopped;
        Vector3 target;

        public Vector3 destination
        {
            get => hasDestination ? target : transform.position;
            set
            {
                target = value;
                hasDestination = true;
            }
        }

        // Straight-line, less a hair so that an agent that has stopped counts as arrived.
        public float remainingDistance => hasDestination ? Math.Max(0, Vector3.Distance(transform.position, target) - 0.001f) : 0;

        public void Stop() => stopped = true;

        internal override void Tick()
        {
            if (!hasDestination || stopped) return;
            Vector3 way = target - transform.position;
            float left = way.magnitude - stoppingDistance;
            if (left > 0) transform.position += way.normalized * Math.Min(speed * Time.deltaTime, left);
        }
    }

    /// <summary>Plays named clips; with no clip data here, every clip plays once for one second.</summary>
    public class Animation : Behaviour
    {
        string clip;
        float played;

        public bool isPlaying => clip != null && played < 1;
        public string playingClip => isPlaying ? clip : null;

        public bool IsPlaying(string name) => isPlaying && clip == name;

        public void CrossFade(string name)
        {
            if (IsPlaying(name)) return;
            clip = name;
            played = 0;
        }

        internal override void Tick() => played += Time.deltaTime;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> flags = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => flags[name] = value;
        public bool GetBool(string name) => flags.TryGetValue(name, out bool value) && value;
        public IEnumerable<string> flagsSet => flags.Where(f => f.Value).Select(f => f.Key);
    }

    /// <summary>Prints the clip that it plays.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
            Console.WriteLine(name + " plays " + clip.name);
        }

        public void PlayOneShot(AudioClip clip) => Console.WriteLine(name + " plays " + clip.name);
    }

    /// <summary>A named blank placeholder.</summary>
    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    /// <summary>A named blank placeholder.</summary>
    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
    }
}
