// Stand-in for part of Unity's engine: the static UnityEngine.Random, written from the project's
// callers (Range over ints and floats, value, ColorHSV). One generator, seeded from the clock at start.

namespace UnityEngine
{
    public static class Random
    {
        private static System.Random generator = new System.Random();

        // 0..1, both ends included.
        public static float value
        {
            get { return generator.Next(0, 16777217) / 16777216f; }
        }

        // Both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t = value;
            return minInclusive + (maxInclusive - minInclusive) * t;
        }

        // max is excluded; equal ends give min; with max below min the result lies in (max, min].
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive == maxExclusive)
            {
                return minInclusive;
            }
            if (minInclusive < maxExclusive)
            {
                long span = (long)maxExclusive - minInclusive;
                return (int)(minInclusive + (long)(generator.NextDouble() * span));
            }
            long back = (long)minInclusive - maxExclusive;
            return (int)(minInclusive - (long)(generator.NextDouble() * back));
        }

        // An opaque colour with hue, saturation and value each picked between the given limits (0..1).
        public static Color ColorHSV(float hueMin, float hueMax, float saturationMin, float saturationMax, float valueMin, float valueMax)
        {
            float h = Mathf.Lerp(hueMin, hueMax, value);
            float s = Mathf.Lerp(saturationMin, saturationMax, value);
            float v = Mathf.Lerp(valueMin, valueMax, value);
            Color c = Color.HSVToRGB(h, s, v, true);
            c.a = 1f;
            return c;
        }
    }
}
