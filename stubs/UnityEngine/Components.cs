// The engine's stand-in: what stands in for the screen, sound and physics. Nothing is drawn:
// renderers only say whether they would be seen, sounds print, and colliders are spheres.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object { }
    public class AudioClip : Object { }
    public class AnimationClip : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material _material;
        bool _own;

        /// <summary>
        /// Only the renderer's own flag and its object's state count here; Unity's isVisible is
        /// true only while some camera actually renders the object, and no camera is checked here.
        /// </summary>
        public bool isVisible { get { return enabled && gameObject.active && !gameObject.destroyed; } }

        // The first use of material gives the renderer a copy of its own, as the engine does.
        public Material material
        {
            get
            {
                if (!_own) { _material = _material == null ? new Material() : new Material(_material); _own = true; }
                return _material;
            }
            set { _material = value; _own = true; }
        }
        public Material sharedMaterial { get { return _material; } set { _material = value; _own = false; } }

        internal override void OnCloned() { _own = false; }
    }

    public enum ParticleRenderMode { Billboard, Stretch, SortedBillboard, HorizontalBillboard, VerticalBillboard }

    public class ParticleRenderer : Renderer
    {
        public ParticleRenderMode particleRenderMode;
        public float lengthScale, velocityScale;
    }

    public struct Particle
    {
        public Vector3 position, velocity;
        public float energy, startEnergy, size;
        public Color color;
    }

    // An emitter with emit set gives one burst of minEmission particles of maxEnergy seconds when
    // its object becomes active; particles age each frame and go when their energy runs out.
    public class ParticleEmitter : Component
    {
        public bool emit;
        public bool useWorldSpace;
        public float minEmission = 10f;
        public float maxEnergy = 1f;
        List<Particle> _particles = new List<Particle>();

        public int particleCount { get { return _particles.Count; } }
        public Particle[] particles
        {
            get { return _particles.ToArray(); }
            set { _particles = value.Where(p => p.energy > 0).ToList(); }
        }

        public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color)
        {
            _particles.Add(new Particle { position = pos, velocity = velocity, size = size, energy = energy, startEnergy = energy, color = color });
        }

        public void ClearParticles() { _particles.Clear(); }

        internal void OnActivated()
        {
            if (emit)
                for (int i = 0; i < (int)minEmission; i++)
                    Emit(transform.position, Random.insideUnitSphere, 1f, maxEnergy, Color.white);
        }

        internal void Tick(float dt)
        {
            for (int i = 0; i < _particles.Count; i++)
            {
                Particle p = _particles[i];
                p.energy -= dt;
                p.position += p.velocity * dt;
                _particles[i] = p;
            }
            _particles.RemoveAll(p => p.energy <= 0);
        }

        internal override void OnCloned() { _particles = new List<Particle>(); }
    }

    public class EllipsoidParticleEmitter : ParticleEmitter { }

    public class Skybox : Behaviour
    {
        public Material material;
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                GameObject go = Engine.objects.FirstOrDefault(g => g.live && g.tag == "MainCamera" && g.GetComponent<Camera>() is Camera c && c.enabled);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }
        public static Camera mainCamera { get { return main; } }
    }

    public class AnimationState
    {
        public string name;
        public float speed = 1f;
    }

    public class Animation : Behaviour
    {
        Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
        public string playing;

        public AnimationState this[string name] { get { return _states.TryGetValue(name, out AnimationState s) ? s : null; } }
        /// <summary>
        /// The clip is ignored: only a named state is made, whereas Unity adds the clip's animation
        /// under that name.
        /// </summary>
        public void AddClip(AnimationClip clip, string newName) { _states[newName] = new AnimationState { name = newName }; }
        public bool Play(string animation)
        {
            if (!_states.ContainsKey(animation)) return false;
            // Play only records the name; nothing is sampled or advanced, while Unity's Play
            // starts the clip on the object.
            playing = animation;
            return true;
        }

        internal override void OnCloned()
        {
            _states = _states.ToDictionary(kv => kv.Key, kv => new AnimationState { name = kv.Key, speed = kv.Value.speed });
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1f); }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (AudioListener.pause || clip == null) return;
            // The position is ignored and the line is printed at once; Unity instead plays the
            // clip through a temporary object at that point.
            Engine.Output.WriteLine("sound " + clip.name + " " + (volume * AudioListener.volume).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public enum RigidbodyConstraints { None = 0, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public RigidbodyConstraints constraints;
        public bool freezeRotation;

        /// <summary>
        /// An empty body: no torque is applied, unlike Unity, which applies the torque to the body.
        /// </summary>
        public void AddTorque(Vector3 torque) { }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public float radius = 0.5f;

        internal float worldRadius { get { return radius * transform.lossyScale; } }
        internal bool live { get { return enabled && gameObject.live; } }

        public Bounds bounds
        {
            get { float r = worldRadius; return new Bounds { center = transform.position, extents = new Vector3(r, r, r) }; }
        }

        // A ray that starts inside the sphere does not hit it, as with the engine's colliders.
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            float t;
            if (!Physics.RaySphere(ray.origin, ray.direction, transform.position, worldRadius, out t) || t > distance) return false;
            hitInfo.point = ray.origin + ray.direction * t;
            hitInfo.normal = (hitInfo.point - transform.position).normalized;
            hitInfo.distance = t;
            hitInfo.collider = this;
            return true;
        }
    }

    public struct ContactPoint
    {
        public Vector3 point, normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public Collider collider;
        public ContactPoint[] contacts;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            return Engine.objects.Where(g => g.live).Select(g => g.collider).Where(c => c != null && c.enabled).ToList();
        }

        internal static bool RaySphere(Vector3 origin, Vector3 dir, Vector3 centre, float r, out float t)
        {
            t = 0;
            Vector3 oc = origin - centre;
            float c = oc.sqrMagnitude - r * r;
            if (c < 0) return false;
            float b = Vector3.Dot(oc, dir);
            float disc = b * b - c;
            if (b > 0 || disc < 0) return false;
            t = -b - (float)Math.Sqrt(disc);
            return true;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            return Colliders().Where(c => (c.transform.position - position).magnitude <= radius + c.worldRadius).ToArray();
        }

        public static bool CheckSphere(Vector3 position, float radius) { return OverlapSphere(position, radius).Length > 0; }

        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float distance)
        {
            Vector3 dir = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders())
            {
                float t;
                Vector3 centre = c.transform.position;
                if (!RaySphere(origin, dir, centre, c.worldRadius + radius, out t) || t > distance) continue;
                Vector3 normal = (origin + dir * t - centre).normalized;
                hits.Add(new RaycastHit { point = centre + normal * c.worldRadius, normal = normal, distance = t, collider = c });
            }
            return hits.ToArray();
        }

        // Each fixed step, two colliders that begin to touch get OnTriggerEnter when either is a
        // trigger, else OnCollisionEnter.
        internal static void Step()
        {
            List<Collider> all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if ((a.transform.position - b.transform.position).magnitude < a.worldRadius + b.worldRadius) now.Add((a, b));
                }
            // Unlike in Unity, neither message needs a Rigidbody on either object, and no Stay or
            // Exit messages are ever sent while a pair keeps touching or after it parts.
            foreach ((Collider a, Collider b) in now.ToList())
            {
                if (touching.Contains((a, b)) || !a.live || !b.live) continue;
                if (a.isTrigger || b.isTrigger)
                {
                    a.gameObject.SendMessage("OnTriggerEnter", b);
                    if (b.live && a) b.gameObject.SendMessage("OnTriggerEnter", a);
                }
                else
                {
                    a.gameObject.SendMessage("OnCollisionEnter", Contact(a, b));
                    b.gameObject.SendMessage("OnCollisionEnter", Contact(b, a));
                }
            }
            touching = now;
        }

        static Collision Contact(Collider self, Collider other)
        {
            Vector3 normal = (self.transform.position - other.transform.position).normalized;
            return new Collision
            {
                gameObject = other.gameObject,
                collider = other,
                contacts = new[] { new ContactPoint { point = other.transform.position + normal * other.worldRadius, normal = normal } }
            };
        }
    }
}
