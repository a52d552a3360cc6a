// Stand-in for Unity's engine, written for this project from how its scripts call it (not Unity's code).
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        internal abstract void GetBox(out Vector3 min, out Vector3 max);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        // An axis-aligned world box: rotation is ignored.
        internal override void GetBox(out Vector3 min, out Vector3 max)
        {
            Vector3 c = transform.position;
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            Vector3 h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) * 0.5f;
            min = c - h;
            max = c + h;
        }
    }
}
