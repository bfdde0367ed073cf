// Stand-in for Unity's 2D physics: axis-aligned box colliders, gravity and velocity moving dynamic
// bodies, solid contacts that stop a body (one-way under a PlatformEffector2D), and the collision and
// trigger messages sent to both sides. 3D Collider/Collision exist as types only.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }

    [Flags]
    public enum RigidbodyConstraints2D { None = 0, FreezePositionX = 1, FreezePositionY = 2, FreezePosition = 3, FreezeRotation = 4, FreezeAll = 7 }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        [SerializeField] public float gravityScale = 1;
        [SerializeField] float mass = 1;
        [SerializeField] public bool isKinematic;
        [SerializeField] public RigidbodyConstraints2D constraints;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Force ? Time.fixedDeltaTime : 1);
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        /// <summary>The Rigidbody2D on this object or the nearest parent.</summary>
        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody2D>() is Rigidbody2D body) return body;
                return null;
            }
        }

        internal virtual Vector2 Size { get { return Vector2.zero; } }
        /// <summary>
        /// The box ignores the transform's scale and rotation, unlike Unity, where a BoxCollider2D
        /// grows with scale and turns with rotation.
        /// </summary>
        internal Vector2 Min { get { return (Vector2)transform.position + offset - Size * 0.5f; } }
        internal Vector2 Max { get { return (Vector2)transform.position + offset + Size * 0.5f; } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Size { get { return size; } }
    }

    /// <summary>Makes the colliders of its object one-way: only contacts from above count.</summary>
    public class PlatformEffector2D : Behaviour { }

    public class Collision2D
    {
        public Collider2D collider { get; internal set; }
        Rigidbody2D rigidbody { get { return collider.attachedRigidbody; } }
        public GameObject gameObject { get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; } }
        public Transform transform { get { return gameObject.transform; } }
    }

    public class Collider : Component { }

    public class Collision { }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>(), triggers = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore) { ignoredLayers.Add((layer1, layer2)); ignoredLayers.Add((layer2, layer1)); }
            else { ignoredLayers.Remove((layer1, layer2)); ignoredLayers.Remove((layer2, layer1)); }
        }

        internal static void Clear()
        {
            ignoredLayers.Clear(); contacts.Clear(); triggers.Clear();
            gravity = new Vector2(0, -9.81f);
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            Vector2 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            return aMin.x < bMax.x && bMin.x < aMax.x && aMin.y < bMax.y && bMin.y < aMax.y;
        }

        static bool Interacts(Collider2D a, Collider2D b)
        {
            return a.attachedRigidbody != b.attachedRigidbody && !ignoredLayers.Contains((a.gameObject.layer, b.gameObject.layer));
        }

        internal static void Step(float dt)
        {
            var colliders = Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled).ToList();
            var nowContacts = new HashSet<(Collider2D, Collider2D)>();
            foreach (var body in Object.FindObjectsOfType<Rigidbody2D>())
            {
                if (!body.isKinematic) body.velocity += gravity * body.gravityScale * dt;
                // A kinematic body only moves, so its own colliders are not needed.
                var own = body.isKinematic ? null : colliders.Where(c => !c.isTrigger && c.attachedRigidbody == body).ToList();
                Move(body, own, colliders, 1, body.velocity.y * dt, nowContacts);
                Move(body, own, colliders, 0, body.velocity.x * dt, nowContacts);
            }
            Report(contacts, nowContacts, "OnCollision", (own, other) => new Collision2D { collider = other });
            contacts = nowContacts;

            var nowTriggers = new HashSet<(Collider2D, Collider2D)>();
            // Trigger messages come only from pairs in which one side has a non-kinematic body. In
            // Unity, a kinematic body's collider also sets off triggers.
            foreach (var a in colliders.Where(c => c.attachedRigidbody != null && !c.attachedRigidbody.isKinematic))
                foreach (var b in colliders.Where(c => (c.isTrigger || a.isTrigger) && Interacts(a, c) && Overlap(a, c)))
                    if (!nowTriggers.Contains((b, a))) nowTriggers.Add((a, b));
            Report(triggers, nowTriggers, "OnTrigger", (own, other) => other);
            triggers = nowTriggers;
        }

        /// <summary>Moves a body along one axis; a dynamic body that meets a solid collider stops against it.</summary>
        static void Move(Rigidbody2D body, List<Collider2D> own, List<Collider2D> colliders, int axis, float distance, HashSet<(Collider2D, Collider2D)> touching)
        {
            body.transform.position += axis == 1 ? new Vector3(0, distance, 0) : new Vector3(distance, 0, 0);
            if (body.isKinematic || distance == 0) return;
            foreach (var mine in own)
                foreach (var other in colliders.Where(c => !c.isTrigger && c.enabled && Interacts(mine, c)))
                {
                    if (!mine.enabled || !Overlap(mine, other)) continue;
                    bool oneWay = other.GetComponent<PlatformEffector2D>() is PlatformEffector2D effector && effector.enabled;
                    if (oneWay && (axis == 0 || distance > 0 || mine.Min.y - distance < other.Max.y - 0.05f)) continue;
                    float push = axis == 1
                        ? (distance < 0 ? other.Max.y - mine.Min.y : other.Min.y - mine.Max.y)
                        : (distance < 0 ? other.Max.x - mine.Min.x : other.Min.x - mine.Max.x);
                    body.transform.position += axis == 1 ? new Vector3(0, push, 0) : new Vector3(push, 0, 0);
                    body.velocity = axis == 1 ? new Vector2(body.velocity.x, 0) : new Vector2(0, body.velocity.y);
                    touching.Add((mine, other));
                }
        }

        /// <summary>Enter for new pairs, Stay for lasting ones, Exit for ended ones: to both sides.</summary>
        static void Report(HashSet<(Collider2D, Collider2D)> before, HashSet<(Collider2D, Collider2D)> now, string prefix, Func<Collider2D, Collider2D, object> argument)
        {
            foreach (var (a, b) in now.ToList())
            {
                // A collider turned off by an earlier message of this step gets no Enter or Stay.
                if (!a.enabled || !b.enabled) continue;
                string message = prefix + (before.Contains((a, b)) ? "Stay2D" : "Enter2D");
                Send(a, b, message, argument);
            }
            foreach (var (a, b) in before.Where(p => !now.Contains(p)).ToList())
                if (a && b) Send(a, b, prefix + "Exit2D", argument);
        }

        static void Send(Collider2D a, Collider2D b, string message, Func<Collider2D, Collider2D, object> argument)
        {
            if (a) a.gameObject.SendMessage(message, argument(a, b), SendMessageOptions.DontRequireReceiver);
            if (a && b) b.gameObject.SendMessage(message, argument(b, a), SendMessageOptions.DontRequireReceiver);
        }
    }
}
