// Stand-in for the Unity engine (UnityEngine): Rigidbody, colliders, Collision and the fixed-step physics (sphere overlaps).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezeAll = 126
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        internal Vector3 m_velocity;
        internal Vector3 m_angularVelocity;
        internal Vector3 m_pendingVelocity;
        internal Vector3 m_pendingAngular;
        float m_mass = 1f;

        public float drag = 0f;
        public float angularDrag = 0.05f;
        public float maxAngularVelocity = 7f;
        public bool useGravity = true;
        public bool isKinematic;
        public RigidbodyConstraints constraints;

        public Vector3 velocity
        {
            get { return m_velocity; }
            set { m_velocity = value; }
        }

        public Vector3 angularVelocity
        {
            get { return m_angularVelocity; }
            set { m_angularVelocity = value; }
        }

        public float mass
        {
            get { return m_mass; }
            set { m_mass = Math.Max(value, 1e-7f); }
        }

        // Forces are applied in the next fixed step.
        public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
        public void AddForce(Vector3 force, ForceMode mode) { m_pendingVelocity += Change(force, mode); }
        public void AddTorque(Vector3 torque) { AddTorque(torque, ForceMode.Force); }
        public void AddTorque(Vector3 torque, ForceMode mode) { m_pendingAngular += Change(torque, mode); }

        Vector3 Change(Vector3 f, ForceMode mode)
        {
            switch (mode)
            {
                case ForceMode.Force: return f / m_mass * Time.fixedDeltaTime;
                case ForceMode.Acceleration: return f * Time.fixedDeltaTime;
                case ForceMode.Impulse: return f / m_mass;
                default: return f;
            }
        }

        internal void Step(float dt)
        {
            Vector3 dv = m_pendingVelocity;
            Vector3 dw = m_pendingAngular;
            m_pendingVelocity = m_pendingAngular = Vector3.zero;
            if (isKinematic)
            {
                return;
            }
            Vector3 v = m_velocity + dv;
            if (useGravity)
            {
                v += Physics.gravity * dt;
            }
            v *= Math.Max(0f, 1f - drag * dt);
            Vector3 w = (m_angularVelocity + dw) * Math.Max(0f, 1f - angularDrag * dt);
            if (w.magnitude > maxAngularVelocity)
            {
                w = w.normalized * maxAngularVelocity;
            }
            if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) v.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) v.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) v.z = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) w.x = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) w.y = 0f;
            if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) w.z = 0f;
            m_velocity = v;
            m_angularVelocity = w;

            Transform t = transform;
            if (v.sqrMagnitude > 0f)
            {
                t.position += v * dt;
            }
            if (w.sqrMagnitude > 0f)
            {
                t.rotation = Quaternion.AngleAxis(w.magnitude * dt * Mathf.Rad2Deg, w) * t.rotation;
            }
        }

        internal override void OnCloned()
        {
            m_pendingVelocity = m_pendingAngular = Vector3.zero;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        // The Rigidbody on this object or the nearest parent.
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.m_parent)
                {
                    Rigidbody rb = (Rigidbody)t.gameObject.GetComponent(typeof(Rigidbody));
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }

        // The collider as a sphere in world space.
        internal virtual bool GetSphere(out Vector3 centre, out float radius)
        {
            centre = transform.position;
            radius = 0f;
            return false;
        }

        internal static float MaxAbs(Vector3 s) { return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center = Vector3.zero;

        /// <summary>
        /// A capsule is taken here as a sphere of its radius around its centre, with no height or
        /// axis, so only the middle of a long capsule can touch anything; Unity tests the full
        /// capsule shape.
        /// </summary>
        internal override bool GetSphere(out Vector3 centre, out float r)
        {
            centre = transform.TransformPoint(center);
            r = radius * MaxAbs(transform.lossyScale);
            return true;
        }
    }

    public class Collision
    {
        /// <summary>
        /// Only collider is filled in by this stub; Unity's Collision also carries contact points,
        /// relative velocity, impulse and the other object's body and transform.
        /// </summary>
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        static HashSet<long> s_touching = new HashSet<long>();

        internal static void Reset()
        {
            s_touching.Clear();
            gravity = new Vector3(0f, -9.81f, 0f);
        }

        internal static bool IsLive(Component c)
        {
            return !c.m_destroyed && c.m_gameObject != null && !c.m_gameObject.m_isAsset && c.m_gameObject.activeInHierarchy;
        }

        // One fixed step: moves the bodies, then sends the enter messages of pairs that newly overlap.
        internal static void Step(float dt)
        {
            foreach (Rigidbody rb in EngineHost.s_bodies.ToArray())
            {
                if (IsLive(rb))
                {
                    rb.Step(dt);
                }
            }

            // Bodies are only moved by their velocities. Overlapping solid colliders pass through
            // each other here, unlike Unity, which pushes them apart and changes their velocities.
            List<Collider> live = new List<Collider>();
            List<Vector3> centres = new List<Vector3>();
            List<float> radii = new List<float>();
            List<Rigidbody> bodies = new List<Rigidbody>();
            foreach (Collider c in EngineHost.s_colliders)
            {
                Vector3 centre;
                float r;
                if (c.enabled && IsLive(c) && c.GetSphere(out centre, out r))
                {
                    live.Add(c);
                    centres.Add(centre);
                    radii.Add(r);
                    bodies.Add(c.attachedRigidbody);
                }
            }

            HashSet<long> touching = new HashSet<long>();
            List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    // A pair is kept whenever at least one side has a body, kinematic or not. In
                    // Unity, two kinematic bodies, or a kinematic body and a collider without a
                    // body, send no OnCollisionEnter, though trigger messages still go out.
                    if ((bodies[i] == null && bodies[j] == null) || (bodies[i] != null && bodies[i] == bodies[j]))
                    {
                        continue;
                    }
                    float reach = radii[i] + radii[j];
                    if ((centres[i] - centres[j]).sqrMagnitude >= reach * reach)
                    {
                        continue;
                    }
                    int a = Math.Min(live[i].m_id, live[j].m_id);
                    int b = Math.Max(live[i].m_id, live[j].m_id);
                    long key = ((long)a << 32) | (uint)b;
                    touching.Add(key);
                    if (!s_touching.Contains(key))
                    {
                        entered.Add(new KeyValuePair<Collider, Collider>(live[i], live[j]));
                    }
                }
            }
            s_touching = touching;

            // Only enter messages are sent in this stub. Unity also sends OnCollisionStay,
            // OnCollisionExit, OnTriggerStay and OnTriggerExit.
            foreach (KeyValuePair<Collider, Collider> pair in entered)
            {
                bool trigger = pair.Key.isTrigger || pair.Value.isTrigger;
                Notify(pair.Key, pair.Value, trigger);
                Notify(pair.Value, pair.Key, trigger);
            }
        }

        static void Notify(Collider self, Collider other, bool trigger)
        {
            if (self.m_destroyed || other.m_destroyed)
            {
                return;
            }
            object arg = other;
            string message = "OnTriggerEnter";
            if (!trigger)
            {
                arg = new Collision { collider = other };
                message = "OnCollisionEnter";
            }
            GameObject go = self.gameObject;
            if (go.activeInHierarchy)
            {
                EngineHost.SendToObject(go, message, arg);
            }
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != go && body.gameObject.activeInHierarchy)
            {
                EngineHost.SendToObject(body.gameObject, message, arg);
            }
        }
    }
}
