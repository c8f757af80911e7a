// Stand-in for UnityEngine's Physics: raycasts against axis-aligned collider boxes, and the fixed
// step that moves the rigidbodies (gravity, velocity, stop on solid boxes) and sends
// OnCollisionEnter / OnTriggerEnter once per contact start. Boxes meet only if their layers do in
// the layer collision matrix (IgnoreLayerCollision); raycasts go by their layer mask alone.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        const float Skin = 1e-4f;

        static Vector3 _gravity = new Vector3(0f, -9.81f, 0f);

        // Contacts (body collider, other collider) and trigger overlaps of the last step.
        static readonly Dictionary<long, Rigidbody> _contacts = new Dictionary<long, Rigidbody>();
        static HashSet<long> _triggers = new HashSet<long>();
        // The layer collision matrix: bit b of _ignored[a] is set if layers a and b do not meet.
        static readonly int[] _ignored = new int[32];

        public static Vector3 gravity { get { return _gravity; } set { _gravity = value; } }

        // For the engine's reset (a fresh run in the same process).
        internal static void Reset()
        {
            _gravity = new Vector3(0f, -9.81f, 0f);
            _contacts.Clear();
            _triggers.Clear();
            System.Array.Clear(_ignored, 0, _ignored.Length);
        }

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            if (ignore)
            {
                _ignored[layer1] |= 1 << layer2;
                _ignored[layer2] |= 1 << layer1;
            }
            else
            {
                _ignored[layer1] &= ~(1 << layer2);
                _ignored[layer2] &= ~(1 << layer1);
            }
        }

        static bool Meet(Collider a, Collider b)
        {
            return (_ignored[a.gameObject.layer] & (1 << b.gameObject.layer)) == 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            RaycastHit hit;
            return Raycast(origin, direction, out hit, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // Nearest non-trigger box on the mask within maxDistance; a box the ray starts inside is
        // not hit, as in Unity.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return false;
            bool found = false;
            float best = maxDistance;
            foreach (Collider c in Colliders())
            {
                // Triggers are always skipped here; Unity's raycasts hit trigger colliders by
                // default, unless Physics.queriesHitTriggers is turned off.
                if (c.isTrigger || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Vector3 center, half;
                c.GetBox(out center, out half);
                float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
                int axis = -1;
                bool miss = false;
                for (int i = 0; i < 3 && !miss; i++)
                {
                    float lo = center[i] - half[i], hi = center[i] + half[i];
                    if (dir[i] == 0f)
                    {
                        miss = origin[i] < lo || origin[i] > hi;
                        continue;
                    }
                    float t1 = (lo - origin[i]) / dir[i], t2 = (hi - origin[i]) / dir[i];
                    if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                    if (t1 > tMin) { tMin = t1; axis = i; }
                    if (t2 < tMax) tMax = t2;
                    miss = tMin > tMax;
                }
                if (miss || tMin < 0f || tMin > best) continue;
                found = true;
                best = tMin;
                Vector3 normal = Vector3.zero;
                normal[axis] = dir[axis] > 0f ? -1f : 1f;
                hitInfo = new RaycastHit { point = origin + dir * tMin, normal = normal, distance = tMin, collider = c };
            }
            return found;
        }

        static List<Collider> Colliders()
        {
            List<Collider> list = new List<Collider>();
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
                if (c.enabled) list.Add(c);
            return list;
        }

        static long Key(Collider a, Collider b)
        {
            return ((long)a.GetInstanceID() << 32) | (uint)b.GetInstanceID();
        }

        static bool Overlap(Vector3 ca, Vector3 ha, Vector3 cb, Vector3 hb, int skipAxis)
        {
            for (int i = 0; i < 3; i++)
                if (i != skipAxis && Mathf.Abs(ca[i] - cb[i]) >= ha[i] + hb[i] - Skin) return false;
            return true;
        }

        internal static void Step(float dt)
        {
            List<Collider> colliders = Colliders();
            Dictionary<Collider, Rigidbody> owner = new Dictionary<Collider, Rigidbody>();
            foreach (Collider c in colliders) owner[c] = c.attachedRigidbody;

            List<Collision[]> collisions = new List<Collision[]>();
            HashSet<Rigidbody> stepped = new HashSet<Rigidbody>();
            HashSet<long> touched = new HashSet<long>();

            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic) continue;
                stepped.Add(body);
                Vector3 v = body.velocity;
                if (body.useGravity) v += _gravity * dt;
                if (body.drag > 0f) v *= Mathf.Clamp01(1f - body.drag * dt);
                body.velocity = v;

                List<Collider> own = new List<Collider>();
                List<Collider> others = new List<Collider>();
                foreach (Collider c in colliders)
                {
                    if (c.isTrigger) continue;
                    if (owner[c] == body) own.Add(c);
                    else others.Add(c);
                }

                Vector3 move = v * dt;
                // Move along y first, then x and z; a blocked axis stops the body.
                foreach (int axis in new[] { 1, 0, 2 })
                {
                    if (move[axis] == 0f) continue;
                    float allowed = MoveAxis(body, own, others, axis, move[axis], touched, collisions, v, owner);
                    Vector3 p = body.transform.position;
                    p[axis] += allowed;
                    body.transform.position = p;
                    if (allowed != move[axis])
                    {
                        // The whole velocity is zeroed and the remaining axes are not moved.
                        // Unity's solver removes only the part of the velocity that points into
                        // the surface, so a body that lands here also loses its sideways speed.
                        body.velocity = Vector3.zero;
                        break;
                    }
                }
            }

            // Contacts of bodies that did not move this step (kinematic) are kept.
            List<long> keys = new List<long>(_contacts.Keys);
            foreach (long key in keys)
                if (!touched.Contains(key) && (stepped.Contains(_contacts[key]) || _contacts[key] == null)) _contacts.Remove(key);

            List<Collider[]> triggers = FindTriggers(colliders, owner);

            // Only the Enter messages go out. This stub never sends OnCollisionStay,
            // OnCollisionExit, OnTriggerStay or OnTriggerExit, which Unity sends while contacts
            // persist and when they end.
            foreach (Collision[] pair in collisions)
            {
                Send(pair[1].collider, "OnCollisionEnter", pair[0]);
                Send(pair[0].collider, "OnCollisionEnter", pair[1]);
            }
            foreach (Collider[] pair in triggers)
            {
                Send(pair[0], "OnTriggerEnter", pair[1]);
                Send(pair[1], "OnTriggerEnter", pair[0]);
            }
        }

        // How far the body may move along the axis before one of its boxes meets a solid box. The
        // boxes it meets are recorded as contacts; new contacts give collisions.
        static float MoveAxis(Rigidbody body, List<Collider> own, List<Collider> others, int axis, float delta,
            HashSet<long> touched, List<Collision[]> collisions, Vector3 velocity, Dictionary<Collider, Rigidbody> owner)
        {
            float allowed = Mathf.Abs(delta);
            float sign = delta > 0f ? 1f : -1f;
            List<Collider[]> blockers = new List<Collider[]>();
            List<float> gaps = new List<float>();
            foreach (Collider a in own)
            {
                Vector3 ca, ha;
                a.GetBox(out ca, out ha);
                foreach (Collider b in others)
                {
                    Vector3 cb, hb;
                    b.GetBox(out cb, out hb);
                    if (!Meet(a, b) || !Overlap(ca, ha, cb, hb, axis)) continue;
                    // Distance from a's leading face to b's near face along the move.
                    float gap = sign > 0f ? (cb[axis] - hb[axis]) - (ca[axis] + ha[axis]) : (ca[axis] - ha[axis]) - (cb[axis] + hb[axis]);
                    if (gap < -Skin * 10f || gap >= allowed + Skin) continue;
                    blockers.Add(new[] { a, b });
                    gaps.Add(gap);
                    if (gap < allowed) allowed = Mathf.Max(0f, gap);
                }
            }
            for (int i = 0; i < blockers.Count; i++)
            {
                if (gaps[i] > allowed + Skin) continue;
                Collider a = blockers[i][0], b = blockers[i][1];
                long key = Key(a, b);
                touched.Add(key);
                if (_contacts.ContainsKey(key)) continue;
                _contacts[key] = body;
                Rigidbody other = owner[b];
                Vector3 relative = velocity - (other != null ? other.velocity : Vector3.zero);
                collisions.Add(new[]
                {
                    new Collision { collider = b, relativeVelocity = relative },
                    new Collision { collider = a, relativeVelocity = relative * -1f }
                });
            }
            return allowed * sign;
        }

        // Pairs of overlapping boxes whose layers meet, one a trigger and one on a rigidbody, that
        // did not overlap at the last step.
        static List<Collider[]> FindTriggers(List<Collider> colliders, Dictionary<Collider, Rigidbody> owner)
        {
            HashSet<long> now = new HashSet<long>();
            List<Collider[]> entered = new List<Collider[]>();
            foreach (Collider a in colliders)
            {
                if (owner[a] == null) continue;
                Vector3 ca, ha;
                a.GetBox(out ca, out ha);
                foreach (Collider b in colliders)
                {
                    if (!(a.isTrigger || b.isTrigger) || owner[b] == owner[a] || !Meet(a, b)) continue;
                    Vector3 cb, hb;
                    b.GetBox(out cb, out hb);
                    if (!Overlap(ca, ha, cb, hb, -1)) continue;
                    long key = a.GetInstanceID() < b.GetInstanceID() ? Key(a, b) : Key(b, a);
                    if (!now.Add(key) || _triggers.Contains(key)) continue;
                    entered.Add(new[] { a, b });
                }
            }
            _triggers = now;
            return entered;
        }

        // Unity sends the message to the collider's object and to its rigidbody's object.
        static void Send(Collider to, string method, object arg)
        {
            if (to == null) return;
            GameObject go = to.gameObject;
            go.SendToScripts(method, arg);
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != go) body.gameObject.SendToScripts(method, arg);
        }
    }
}
