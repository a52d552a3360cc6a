// Stand-in for Unity's Mathf, written from the maths for this project (not Unity's code).
using System;

namespace UnityEngine
{
    public static class Mathf
    {
        public const float PI = (float)Math.PI;
        public const float Deg2Rad = PI / 180;
        public const float Rad2Deg = 180 / PI;

        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0, 1);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);

        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime) =>
            SmoothDamp(current, target, ref currentVelocity, smoothTime, float.PositiveInfinity, Time.deltaTime);

        // Critically damped spring x'' = -2w x' - w^2 x (w = 2 / smoothTime), solved exactly over deltaTime.
        // The offset is held within maxSpeed * smoothTime; the target is never overshot.
        public static float SmoothDamp(float current, float target, ref float currentVelocity, float smoothTime, float maxSpeed, float deltaTime)
        {
            double w = 2.0 / Math.Max(1e-4f, smoothTime), lim = maxSpeed / w * 2;
            double d0 = current - (double)target, d = Math.Clamp(d0, -lim, lim), v = currentVelocity;
            double k = v + w * d, e = Math.Exp(-w * deltaTime);
            double p = current - d + (d + k * deltaTime) * e;
            currentVelocity = (float)((v - w * k * deltaTime) * e);
            if (d0 != 0 && (d0 > 0) != (p > target))
            {
                currentVelocity = 0;
                return target;
            }
            return (float)p;
        }
    }
}
