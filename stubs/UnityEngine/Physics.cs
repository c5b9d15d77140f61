// Stand-in for the Unity engine (not Unity): plain 2D physics with no contact response. Bodies
// move by their velocity, gravity, forces and springs; overlapping colliders send their messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Apart from the overlaps below, a spring pulls its body toward the connected body's position
    /// plus connectedAnchor, with a strength set by frequency.
    /// </summary>
    public sealed class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public bool isKinematic;
        public float mass = 1f;
        public float gravityScale = 1f;
        internal Vector2 force;

        /// <summary>
        /// A force over the next step.
        /// </summary>
        public void AddForce(Vector2 force)
        {
            this.force += force;
        }
    }

    public sealed class SpringJoint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public Vector2 connectedAnchor;
        public float distance;
        public float frequency = 1f;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        internal Rigidbody2D attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody2D body = t.GetComponent<Rigidbody2D>();
                    if (body != null)
                    {
                        return body;
                    }
                }
                return null;
            }
        }

        internal Vector2 Center => transform.position;
        internal float Scale => Math.Max(Math.Abs(transform.lossyScale.x), Math.Abs(transform.lossyScale.y));

        /// <summary>
        /// Half the box's extents; a circle gives its radius on both axes and is round.
        /// </summary>
        internal virtual Vector2 Extents => Vector2.zero;
        internal virtual bool Round => false;

        internal bool Overlaps(Collider2D other)
        {
            return Overlaps(other.Center, other.Extents, other.Round);
        }

        internal bool Overlaps(Vector2 center, Vector2 extents, bool round)
        {
            if (Round && round)
            {
                return (Center - center).magnitude < Extents.x + extents.x;
            }
            if (!Round && !round)
            {
                return Math.Abs(Center.x - center.x) < Extents.x + extents.x && Math.Abs(Center.y - center.y) < Extents.y + extents.y;
            }
            Vector2 circle = Round ? Center : center;
            float radius = Round ? Extents.x : extents.x;
            Vector2 boxCenter = Round ? center : Center;
            Vector2 half = Round ? extents : Extents;
            Vector2 closest = new Vector2(Math.Clamp(circle.x, boxCenter.x - half.x, boxCenter.x + half.x), Math.Clamp(circle.y, boxCenter.y - half.y, boxCenter.y + half.y));
            return (circle - closest).magnitude < radius;
        }

        /// <summary>
        /// Distance along a normalized ray to this collider, 0 when it holds the origin, -1 when
        /// the ray misses it.
        /// </summary>
        internal float Cast(Vector2 origin, Vector2 direction)
        {
            Vector2 local = origin - Center;
            if (Round ? local.magnitude <= Extents.x : Math.Abs(local.x) <= Extents.x && Math.Abs(local.y) <= Extents.y)
            {
                return 0f;
            }
            if (direction.sqrMagnitude == 0f)
            {
                return -1f;
            }
            if (Round)
            {
                float b = local.x * direction.x + local.y * direction.y;
                float discriminant = b * b - local.sqrMagnitude + Extents.x * Extents.x;
                float t = -b - (float)Math.Sqrt(Math.Max(discriminant, 0f));
                return discriminant < 0f || t < 0f ? -1f : t;
            }
            float near = 0f;
            float far = float.MaxValue;
            float[] from = { local.x, local.y };
            float[] along = { direction.x, direction.y };
            float[] half = { Extents.x, Extents.y };
            for (int axis = 0; axis < 2; axis++)
            {
                if (Math.Abs(along[axis]) < 1e-9f)
                {
                    if (Math.Abs(from[axis]) > half[axis])
                    {
                        return -1f;
                    }
                    continue;
                }
                float t1 = (-half[axis] - from[axis]) / along[axis];
                float t2 = (half[axis] - from[axis]) / along[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far ? near : -1f;
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override Vector2 Extents => new Vector2(radius * Scale, radius * Scale);
        internal override bool Round => true;
    }

    public sealed class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        /// <summary>
        /// Boxes stay aligned with the world axes here, whatever the transform's rotation. In Unity
        /// a BoxCollider2D turns with its transform.
        /// </summary>
        internal override Vector2 Extents => new Vector2(size.x * Math.Abs(transform.lossyScale.x), size.y * Math.Abs(transform.lossyScale.y)) / 2f;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
    }

    public static class Physics2D
    {
        static readonly Vector2 gravity = new Vector2(0f, -9.81f);
        static Dictionary<(Collider2D, Collider2D), bool> touching = new Dictionary<(Collider2D, Collider2D), bool>();

        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask)
        {
            return Colliders().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(point, new Vector2(radius, radius), true)).ToArray();
        }

        /// <summary>
        /// The first collider that the ray meets, or the one that holds the origin; the Ignore
        /// Raycast layer (2) is left out.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            Vector2 normalized = direction.normalized;
            Collider2D hit = Colliders()
                .Where(c => c.gameObject.layer != 2)
                .Select(c => (collider: c, distance: c.Cast(origin, normalized)))
                .Where(h => h.distance >= 0f)
                .OrderBy(h => h.distance)
                .Select(h => h.collider)
                .FirstOrDefault();
            return new RaycastHit2D { collider = hit };
        }

        internal static void Reset()
        {
            touching.Clear();
        }

        static List<Collider2D> Colliders()
        {
            return Host.Running().SelectMany(go => go.components).OfType<Collider2D>().Where(c => c.enabled).ToList();
        }

        internal static void Step(float dt)
        {
            foreach (Rigidbody2D body in Host.Running().Select(go => go.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                if (!body.isKinematic)
                {
                    Vector2 acceleration = gravity * body.gravityScale + body.force / body.mass;
                    foreach (SpringJoint2D joint in body.gameObject.components.OfType<SpringJoint2D>())
                    {
                        if (joint.enabled && joint.connectedBody != null)
                        {
                            Vector2 toAnchor = (Vector2)joint.connectedBody.transform.position + joint.connectedAnchor - (Vector2)body.transform.position;
                            float length = toAnchor.magnitude;
                            float omega = 2f * (float)Math.PI * joint.frequency;
                            if (length > 1e-6f)
                            {
                                acceleration += toAnchor / length * (omega * omega * (length - joint.distance));
                            }
                        }
                    }
                    body.velocity += acceleration * dt;
                }
                body.force = Vector2.zero;
                body.transform.position += (Vector3)(body.velocity * dt);
            }
            Contacts();
        }

        /// <summary>
        /// A pair of colliders, one of them on a body, that starts to overlap sends both objects
        /// OnTriggerEnter2D when either is a trigger, else OnCollisionEnter2D; a trigger pair
        /// that stops overlapping sends OnTriggerExit2D.
        /// </summary>
        static void Contacts()
        {
            List<Collider2D> colliders = Colliders();
            Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    // Any overlapping pair on two different bodies reports here, so a kinematic
                    // body meeting a static collider or another kinematic body gets
                    // OnCollisionEnter2D. Unity by default sends no collision messages for
                    // non-trigger pairs of that kind.
                    if (a.attachedRigidbody != b.attachedRigidbody && a.Overlaps(b))
                    {
                        now[(a, b)] = touching.TryGetValue((a, b), out bool trigger) ? trigger : a.isTrigger || b.isTrigger;
                    }
                }
            }
            Dictionary<(Collider2D, Collider2D), bool> before = touching;
            touching = now;
            foreach (KeyValuePair<(Collider2D a, Collider2D b), bool> pair in now.Where(p => !before.ContainsKey(p.Key)))
            {
                if (pair.Value)
                {
                    Host.SendMessage(pair.Key.a.gameObject, "OnTriggerEnter2D", pair.Key.b);
                    Host.SendMessage(pair.Key.b.gameObject, "OnTriggerEnter2D", pair.Key.a);
                }
                else
                {
                    Host.SendMessage(pair.Key.a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = pair.Key.b.gameObject });
                    Host.SendMessage(pair.Key.b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = pair.Key.a.gameObject });
                }
            }
            // Only trigger pairs send an exit, and no Stay message is ever sent. Unity also sends
            // OnCollisionExit2D, and sends the Stay messages each step while a contact lasts.
            foreach (KeyValuePair<(Collider2D a, Collider2D b), bool> pair in before.Where(p => p.Value && !now.ContainsKey(p.Key)))
            {
                if (!pair.Key.a.gameObject.destroyed)
                {
                    Host.SendMessage(pair.Key.a.gameObject, "OnTriggerExit2D", pair.Key.b);
                }
                if (!pair.Key.b.gameObject.destroyed)
                {
                    Host.SendMessage(pair.Key.b.gameObject, "OnTriggerExit2D", pair.Key.a);
                }
            }
        }
    }
}
