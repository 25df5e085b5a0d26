// Stand-in for the engine's built-in components. Audio, animation, particles, lights and rendering
// keep state only; physics has no solver (velocity moves positions, OverlapSphere goes by
// distance); navigation has no mesh (an agent moves straight towards its destination).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>The one-shot clips played, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        /// <summary>
        /// Play only sets isPlaying: nothing sounds and it stays true until Stop, whereas in Unity
        /// it turns false when a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip) { oneShots.Add(clip); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("Sound " + clip?.name + " at " + position); }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1f;
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Play(bool withChildren) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void Stop(bool withChildren) { isPlaying = false; }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public class Material : Object
    {
        public Texture mainTexture;
    }

    public class Renderer : Component
    {
        public Material[] materials = new Material[0];
        public Material material
        {
            // Gives the shared first material, while Unity's material getter instantiates a copy
            // for this renderer, so a change here reaches every renderer that holds it.
            get
            {
                if (materials.Length == 0) materials = new[] { new Material() };
                return materials[0];
            }
            set
            {
                if (materials.Length == 0) materials = new Material[1];
                materials[0] = value;
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public enum ForceMode { Force, Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool useGravity = true;
        public bool freezeRotation;

        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode)
        {
            velocity += mode == ForceMode.Impulse ? force / mass : force / mass * Time.fixedDeltaTime;
        }

        /// <summary>Pushes away from the blast, less with distance, nothing beyond the radius.</summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier = 0f, ForceMode mode = ForceMode.Force)
        {
            Vector3 away = transform.position - explosionPosition;
            float distance = away.magnitude;
            if (explosionRadius > 0 && distance > explosionRadius) return;
            float falloff = explosionRadius > 0 ? 1f - distance / explosionRadius : 1f;
            // Here upwardsModifier tilts the push direction; in Unity it lowers the apparent
            // explosion point instead.
            Vector3 direction = (away.normalized + Vector3.up * upwardsModifier).normalized;
            AddForce(direction * explosionForce * falloff, mode);
        }

        /// <summary>
        /// Only velocity moves the body: useGravity and freezeRotation have no effect, unlike
        /// Unity, which applies gravity.
        /// </summary>
        void FixedUpdate()
        {
            transform.position += velocity * Time.fixedDeltaTime;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public Rigidbody attachedRigidbody { get { return gameObject.GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        public Vector3 center;
    }

    public static class Physics
    {
        /// <summary>The enabled colliders of active objects whose position lies within the radius.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return EngineHost.Live().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider>())
                .Where(c => c.enabled && Vector3.Distance(c.transform.position, position) <= radius).ToArray();
        }
    }

    public class Collision
    {
        public Collision(GameObject other) { gameObject = other; }
        public GameObject gameObject { get; private set; }
        public Transform transform { get { return gameObject.transform; } }
    }

    public struct RaycastHit
    {
    }

    /// <summary>Moves straight towards its destination at its speed; there is no navigation mesh.</summary>
    public class NavMeshAgent : Behaviour
    {
        Vector3? destination;
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            return true;
        }

        public float remainingDistance { get { return destination.HasValue ? Vector3.Distance(transform.position, destination.Value) : 0f; } }

        /// <summary>
        /// updateRotation is ignored and the agent never turns, while Unity turns it along its path
        /// when the flag is set.
        /// </summary>
        void Update()
        {
            if (!destination.HasValue || remainingDistance <= stoppingDistance) return;
            transform.position = Vector3.MoveTowards(transform.position, destination.Value, speed * Time.deltaTime);
        }
    }

    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public class NavMeshPath
    {
        public Vector3[] corners = new Vector3[0];
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        /// <summary>Without a mesh every point is on it.</summary>
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }

        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.corners = new[] { sourcePosition, targetPosition };
            return true;
        }
    }
}
