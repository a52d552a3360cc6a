// Stand-in for Unity's engine, written for this project from how its scripts call it (not Unity's code).
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        static Camera cached;

        public static Camera main
        {
            get
            {
                if (cached != null && cached.enabled && cached.gameObject.activeInHierarchy && cached.tag == "MainCamera")
                {
                    return cached;
                }
                cached = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.tag == "MainCamera")
                    {
                        return cached = c;
                    }
                }
                return null;
            }
        }

        // Perspective projection, aspect 16:9; z is the depth along the camera's forward.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 d = position - t.position;
            float z = Vector3.Dot(d, t.forward);
            float k = (float)Math.Tan(fieldOfView * Math.PI / 360.0) * z;
            return new Vector3(0.5f + 0.5f * Vector3.Dot(d, t.right) / (k * 16f / 9f), 0.5f + 0.5f * Vector3.Dot(d, t.up) / k, z);
        }
    }
}
