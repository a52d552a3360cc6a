// Stand-in for Unity's engine, written for this project from how its scripts call it (not Unity's code).
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool isStopped;
        internal bool hasDestination;
        Vector3 target;

        public void SetDestination(Vector3 target)
        {
            this.target = target;
            hasDestination = true;
        }

        // Straight toward the destination on the ground plane, facing the way it goes.
        internal void Move(float dt)
        {
            Vector3 p = transform.position;
            Vector3 d = new Vector3(target.x - p.x, 0f, target.z - p.z);
            float dist = d.magnitude;
            if (dist <= stoppingDistance || dist == 0f)
            {
                return;
            }
            d = d * (1f / dist);
            transform.position = p + d * Math.Min(speed * dt, dist);
            transform.rotation = Quaternion.LookRotation(d);
        }
    }
}
