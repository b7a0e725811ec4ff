// Stand-in for Unity's physics: colliders as spheres, trigger messages, and rigidbodies that fall to the
// ground plane y = 0 and report landing with OnCollisionEnter. Not a physics engine.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        internal virtual float Size { get { return 0.5f; } }
        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (t.GetComponent<Rigidbody>() is Rigidbody rb) return rb;
                return null;
            }
        }
        /// <summary>
        /// Every collider, capsules included, is tested as a sphere of this radius times the
        /// largest axis of lossyScale. Unity uses the real shape.
        /// </summary>
        internal float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return Size * Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Size { get { return radius; } }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f, height = 2f;
        internal override float Size { get { return Mathf.Max(radius, height / 2f); } }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true, isKinematic;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode) { velocity += force / mass; }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Clear() { touching.Clear(); }

        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in Engine.Find<Rigidbody>().Where(r => !r.isKinematic).ToArray())
            {
                Transform t = rb.transform;
                bool airborne = t.position.y > 0.0001f || rb.velocity.y > 0f;
                if (!airborne)
                {
                    rb.velocity = Vector3.zero;
                    continue;
                }
                if (rb.useGravity) rb.velocity += gravity * dt;
                Vector3 p = t.position + rb.velocity * dt;
                if (p.y <= 0f)
                {
                    p.y = 0f;
                    rb.velocity = Vector3.zero;
                    t.position = p;
                    // Unity fills Collision.gameObject with the object hit. Here it stays null,
                    // and landing on y = 0 is the only collision reported.
                    Engine.SendToObject(rb.gameObject, "OnCollisionEnter", new Collision());
                }
                else t.position = p;
            }

            Collider[] all = Engine.Find<Collider>().Where(c => c.enabled).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    // Here a pair needs only one trigger. Unity also needs a Rigidbody on at least
                    // one side before it sends trigger messages.
                    if (!a.isTrigger && !b.isTrigger) continue;
                    Rigidbody ra = a.attachedRigidbody;
                    if (a.gameObject == b.gameObject || (ra != null && ra == b.attachedRigidbody)) continue;
                    if (Vector3.Distance(a.transform.position, b.transform.position) < a.Radius + b.Radius) now.Add((a, b));
                }
            foreach (var pair in now) Notify(pair, touching.Contains(pair) ? "OnTriggerStay" : "OnTriggerEnter");
            // As in Unity, a collider disabled or destroyed while inside a trigger gets no exit message.
            foreach (var pair in touching.Where(p => !now.Contains(p) && all.Contains(p.Item1) && all.Contains(p.Item2)).ToArray())
                Notify(pair, "OnTriggerExit");
            touching = now;
        }

        static void Notify((Collider a, Collider b) pair, string message)
        {
            Send(pair.a, pair.b, message);
            Send(pair.b, pair.a, message);
        }

        static void Send(Collider self, Collider other, string message)
        {
            if (!self || !other) return;
            Engine.SendToObject(self.gameObject, message, other);
            Rigidbody rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != self.gameObject) Engine.SendToObject(rb.gameObject, message, other);
        }
    }
}
