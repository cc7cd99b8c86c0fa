// Stand-in for Unity's Physics (UnityEngine, PhysicsModule): casts against colliders, trigger enter/exit and gravity each fixed step; no solver.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();

        static Collider[] Live() => Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToArray();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(origin, direction, maxDistance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            if (d == Vector3.zero) return hits.ToArray();
            foreach (Collider c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                float t; Vector3 n;
                if (c is SphereCollider s)
                {
                    Vector3 sc = s.WorldCenter(s.center), oc = origin - sc;
                    float r = s.WorldRadius, b = Vector3.Dot(oc, d), disc = b * b - (oc.sqrMagnitude - r * r);
                    if (disc < 0f) continue;
                    t = -b - Mathf.Sqrt(disc);
                    n = (origin + d * t - sc) / r;
                }
                else
                {
                    Quaternion inv = Quaternion.Inverse(c.transform.rotation);
                    Vector3 ctr = c is BoxCollider bc ? bc.WorldCenter(bc.center) : c.bounds.center;
                    Vector3 half = c is BoxCollider bx ? bx.WorldHalf : c.bounds.extents;
                    if (!Slab(inv * (origin - ctr), inv * d, half, out t, out n)) continue;
                    n = c.transform.rotation * n;
                }
                if (t < 0f || t > maxDistance) continue;
                hits.Add(new RaycastHit { collider = c, distance = t, point = origin + d * t, normal = n });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }

        // Axis-aligned box swept without limit against the colliders' world boxes.
        public static RaycastHit[] BoxCastAll(Vector3 center, Vector3 halfExtents, Vector3 direction)
        {
            Vector3 d = direction.normalized;
            var hits = new List<RaycastHit>();
            foreach (Collider c in Live())
            {
                if ((DefaultRaycastLayers & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                if (!Slab(center - b.center, d, b.extents + Collider.Abs(halfExtents), out float t, out Vector3 n)) continue;
                if (t < 0f)
                    hits.Add(new RaycastHit { collider = c, distance = 0f, point = Vector3.zero, normal = -d });
                else
                    hits.Add(new RaycastHit { collider = c, distance = t, point = center + d * t - Vector3.Scale(n, Collider.Abs(halfExtents)), normal = n });
            }
            return hits.ToArray();
        }

        // Ray (o, d) against the box [-h, h]: entry distance (negative when o is inside) and entry normal.
        static bool Slab(Vector3 o, Vector3 d, Vector3 h, out float tmin, out Vector3 normal)
        {
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, hs = { h.x, h.y, h.z };
            tmin = float.NegativeInfinity;
            float tmax = float.PositiveInfinity;
            normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(ds[i]) < 1E-08f)
                {
                    if (os[i] < -hs[i] || os[i] > hs[i]) return false;
                    continue;
                }
                float t1 = (-hs[i] - os[i]) / ds[i], t2 = (hs[i] - os[i]) / ds[i];
                if (t1 > t2) { float x = t1; t1 = t2; t2 = x; }
                if (t1 > tmin)
                {
                    tmin = t1;
                    float s = ds[i] > 0f ? -1f : 1f;
                    normal = new Vector3(i == 0 ? s : 0f, i == 1 ? s : 0f, i == 2 ? s : 0f);
                }
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            return tmax >= 0f;
        }

        static bool Overlap(Collider a, Collider b)
        {
            if (a is SphereCollider sa && b is SphereCollider sb)
                return Vector3.Distance(sa.WorldCenter(sa.center), sb.WorldCenter(sb.center)) <= sa.WorldRadius + sb.WorldRadius;
            if (a is SphereCollider) { Collider x = a; a = b; b = x; }
            if (b is SphereCollider s && a is BoxCollider box)
            {
                Vector3 l = Quaternion.Inverse(box.transform.rotation) * (s.WorldCenter(s.center) - box.WorldCenter(box.center)), h = box.WorldHalf;
                Vector3 q = new Vector3(Mathf.Clamp(l.x, -h.x, h.x), Mathf.Clamp(l.y, -h.y, h.y), Mathf.Clamp(l.z, -h.z, h.z));
                return (l - q).magnitude <= s.WorldRadius;
            }
            return a.bounds.Intersects(b.bounds);
        }

        // Called by the frame loop after each FixedUpdate.
        internal static void InternalFixedStep()
        {
            Collider[] cols = Live();
            Rigidbody[] rbs = cols.Select(c => c.attachedRigidbody).ToArray();
            foreach (Rigidbody rb in Object.FindObjectsOfType<Rigidbody>())
                if (!rb.isKinematic) Move(rb, cols, rbs, Time.fixedDeltaTime);

            Bounds[] bs = cols.Select(c => c.bounds).ToArray();
            var now = new List<(Collider, Collider)>();
            for (int i = 0; i < cols.Length; i++)
                for (int j = i + 1; j < cols.Length; j++)
                {
                    if ((rbs[i] is null && rbs[j] is null) || ReferenceEquals(rbs[i], rbs[j]) || !(cols[i].isTrigger || cols[j].isTrigger)) continue;
                    if (bs[i].Intersects(bs[j]) && Overlap(cols[i], cols[j])) now.Add((cols[i], cols[j]));
                }
            var before = touching;
            touching = now;
            foreach (var p in now)
                if (!before.Contains(p)) Send(p.Item1, p.Item2, "OnTriggerEnter");
            foreach (var p in before)
                if (!now.Contains(p) && Alive(p.Item1) && Alive(p.Item2)) Send(p.Item1, p.Item2, "OnTriggerExit");
        }

        static bool Alive(Collider c) => c && c.enabled && c.gameObject.activeInHierarchy;

        static void Send(Collider a, Collider b, string message)
        {
            Notify(a, b, message);
            Notify(b, a, message);
        }

        static void Notify(Collider self, Collider other, string message)
        {
            if (!self) return;
            Rigidbody rb = self.attachedRigidbody;
            self.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            if (rb && rb.gameObject != self.gameObject) rb.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
        }

        // Gravity and velocity; a downward move stops on the top of a solid collider below the body.
        static void Move(Rigidbody rb, Collider[] cols, Rigidbody[] rbs, float dt)
        {
            if (rb.useGravity) rb.velocity += gravity * dt;
            Vector3 step = rb.velocity * dt;
            Collider[] own = cols.Where((c, i) => !c.isTrigger && ReferenceEquals(rbs[i], rb)).ToArray();
            if (step.y < 0f && own.Length > 0)
            {
                Bounds body = own[0].bounds;
                foreach (Collider c in own) body.Encapsulate(c.bounds);
                float floor = float.NegativeInfinity;
                for (int i = 0; i < cols.Length; i++)
                {
                    if (cols[i].isTrigger || ReferenceEquals(rbs[i], rb)) continue;
                    Bounds b = cols[i].bounds;
                    bool under = body.min.x < b.max.x && body.max.x > b.min.x && body.min.z < b.max.z && body.max.z > b.min.z;
                    if (under && b.max.y <= body.center.y && b.max.y > body.min.y + step.y) floor = Mathf.Max(floor, b.max.y);
                }
                if (floor > float.NegativeInfinity)
                {
                    step.y = Mathf.Max(step.y, Mathf.Min(0f, floor - body.min.y));
                    rb.velocity = new Vector3(rb.velocity.x, 0f, rb.velocity.z);
                }
            }
            if (step != Vector3.zero) rb.transform.position += step;
        }
    }
}
