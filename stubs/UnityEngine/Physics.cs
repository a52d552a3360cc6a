// Stand-in for Unity's engine, written for this project from how its scripts call it (not Unity's code).
using System.Collections.Generic;
using UnityEngine.AI;

namespace UnityEngine
{
    public enum ForceMode
    {
        VelocityChange = 2
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask)
        {
            return mask.value;
        }

        public static implicit operator LayerMask(int value)
        {
            return new LayerMask { value = value };
        }
    }

    public struct RaycastHit
    {
        public Collider collider;

        public Transform transform
        {
            get { return Physics.BodyOrSelf(collider); }
        }
    }

    public class Collision
    {
        public Collider collider;
        public Rigidbody rigidbody;

        public GameObject gameObject
        {
            get { return rigidbody != null ? rigidbody.gameObject : collider.gameObject; }
        }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public static class Physics
    {
        const int DefaultRaycastLayers = ~(1 << 2);

        class Pair
        {
            public Collider a, b;
            public Rigidbody ra, rb;
            public bool trigger;
        }

        static List<Pair> pairs = new List<Pair>();

        internal static void Step(float dt)
        {
            if (dt <= 0f)
            {
                return;
            }
            foreach (NavMeshAgent agent in Object.FindObjectsOfType<NavMeshAgent>())
            {
                if (agent.enabled && !agent.isStopped && agent.hasDestination)
                {
                    agent.Move(dt);
                }
            }
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (!body.isKinematic)
                {
                    // Bodies move by their velocity alone: unlike Unity, there is no gravity and
                    // no contact response, so touching bodies pass through each other.
                    body.transform.position += body.velocity * dt;
                }
            }
            List<Collider> cs = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (c.enabled)
                {
                    cs.Add(c);
                }
            }
            int n = cs.Count;
            Rigidbody[] bodies = new Rigidbody[n];
            Vector3[] lo = new Vector3[n], hi = new Vector3[n];
            for (int i = 0; i < n; i++)
            {
                bodies[i] = Body(cs[i]);
                cs[i].GetBox(out lo[i], out hi[i]);
            }
            List<Pair> now = new List<Pair>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Rigidbody ri = bodies[i], rj = bodies[j];
                    // Contacts are found from overlapping axis-aligned boxes given by GetBox, with
                    // touching faces counted, where Unity tests each collider's real shape.
                    if (ri == null && rj == null || ri != null && ReferenceEquals(ri, rj) || !Overlap(lo[i], hi[i], lo[j], hi[j]))
                    {
                        continue;
                    }
                    bool trigger = cs[i].isTrigger || cs[j].isTrigger;
                    // As in Unity, kinematic or static bodies alone make no collision.
                    if (!trigger && (ri == null || ri.isKinematic) && (rj == null || rj.isKinematic))
                    {
                        continue;
                    }
                    now.Add(new Pair { a = cs[i], b = cs[j], ra = ri, rb = rj, trigger = trigger });
                }
            }
            // Pairs that lost a collider (disabled, inactive, destroyed) are dropped without Exit.
            foreach (Pair p in pairs)
            {
                if (Find(now, p) == null && Live(p.a) && Live(p.b))
                {
                    Send(p, p.trigger ? "OnTriggerExit" : "OnCollisionExit");
                }
            }
            foreach (Pair p in now)
            {
                Pair old = Find(pairs, p);
                if (old == null)
                {
                    // The one push the stand-in makes: a body at rest takes the velocity of a moving body that touches it.
                    if (!p.trigger && p.ra != null && p.rb != null && !p.ra.isKinematic && !p.rb.isKinematic)
                    {
                        if (p.rb.velocity.sqrMagnitude == 0)
                        {
                            p.rb.velocity = p.ra.velocity;
                        }
                        else if (p.ra.velocity.sqrMagnitude == 0)
                        {
                            p.ra.velocity = p.rb.velocity;
                        }
                    }
                    Send(p, p.trigger ? "OnTriggerEnter" : "OnCollisionEnter");
                }
                else if (p.trigger)
                {
                    // Unlike Unity, a lasting non-trigger contact gets no OnCollisionStay; only
                    // trigger pairs are sent Stay.
                    Send(p, "OnTriggerStay");
                }
            }
            pairs = now;
        }

        static Pair Find(List<Pair> list, Pair p)
        {
            foreach (Pair q in list)
            {
                if (ReferenceEquals(q.a, p.a) && ReferenceEquals(q.b, p.b) || ReferenceEquals(q.a, p.b) && ReferenceEquals(q.b, p.a))
                {
                    return q;
                }
            }
            return null;
        }

        static void Send(Pair p, string message)
        {
            if (!Live(p.a) || !Live(p.b))
            {
                return;
            }
            bool trigger = message.StartsWith("OnTrigger");
            object toA = trigger ? p.b : new Collision { collider = p.b, rigidbody = p.rb };
            object toB = trigger ? p.a : new Collision { collider = p.a, rigidbody = p.ra };
            Deliver(p.a, p.ra, message, toA);
            Deliver(p.b, p.rb, message, toB);
        }

        // The collider's object gets the message, and its Rigidbody's object too when that is a parent.
        static void Deliver(Collider c, Rigidbody body, string message, object arg)
        {
            c.gameObject.SendMessage(message, arg);
            if (body != null && !ReferenceEquals(body.gameObject, c.gameObject))
            {
                body.gameObject.SendMessage(message, arg);
            }
        }

        static bool Live(Collider c)
        {
            return c != null && c.enabled && c.gameObject.activeInHierarchy;
        }

        static Rigidbody Body(Collider c)
        {
            for (Transform t = c.transform; t != null; t = t.parent)
            {
                Rigidbody body = t.GetComponent<Rigidbody>();
                if (body != null)
                {
                    return body;
                }
            }
            return null;
        }

        internal static Transform BodyOrSelf(Collider c)
        {
            Rigidbody body = Body(c);
            return body != null ? body.transform : c.transform;
        }

        static bool Overlap(Vector3 alo, Vector3 ahi, Vector3 blo, Vector3 bhi)
        {
            return alo.x <= bhi.x && blo.x <= ahi.x && alo.y <= bhi.y && blo.y <= ahi.y && alo.z <= bhi.z && blo.z <= ahi.z;
        }

        static bool Usable(Collider c, int layerMask)
        {
            return c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!Usable(c, layerMask))
                {
                    continue;
                }
                Vector3 lo, hi;
                c.GetBox(out lo, out hi);
                if (Overlap(origin, origin, lo, hi))
                {
                    continue;
                }
                float t0 = 0f, t1 = best;
                if (Slab(origin.x, d.x, lo.x, hi.x, ref t0, ref t1) && Slab(origin.y, d.y, lo.y, hi.y, ref t0, ref t1) && Slab(origin.z, d.z, lo.z, hi.z, ref t0, ref t1))
                {
                    best = t0;
                    found = true;
                    // Only the collider is recorded; Unity's hit also reports the point, normal
                    // and distance.
                    hitInfo.collider = c;
                }
            }
            return found;
        }

        static bool Slab(float o, float d, float lo, float hi, ref float t0, ref float t1)
        {
            if (d == 0f)
            {
                return o >= lo && o <= hi;
            }
            float a = (lo - o) / d, b = (hi - o) / d;
            if (a > b)
            {
                float s = a;
                a = b;
                b = s;
            }
            if (a > t0)
            {
                t0 = a;
            }
            if (b < t1)
            {
                t1 = b;
            }
            return t0 <= t1;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled)
                {
                    continue;
                }
                Vector3 lo, hi;
                c.GetBox(out lo, out hi);
                Vector3 p = new Vector3(Mathf.Clamp(position.x, lo.x, hi.x), Mathf.Clamp(position.y, lo.y, hi.y), Mathf.Clamp(position.z, lo.z, hi.z));
                if ((p - position).sqrMagnitude <= radius * radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }
    }
}
