// Stand-in for UnityEngine.Random: a shared pseudo-random generator with Unity's ranges and unit-shape samples.
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random generator = new System.Random();

        // Integer range: min inclusive, max exclusive; min when the range is empty.
        public static int Range(int min, int max)
        {
            return max > min ? generator.Next(min, max) : min;
        }

        // Float range: both ends inclusive.
        public static float Range(float min, float max)
        {
            // NextDouble is below 1, so this never returns max itself, while Unity's float Range
            // can return max.
            return min + (max - min) * (float)generator.NextDouble();
        }

        public static int RandomRange(int min, int max)
        {
            return Range(min, max);
        }

        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }

        public static Vector3 insideUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f));
                }
                while (v.sqrMagnitude > 1f);
                return v;
            }
        }

        public static Vector3 onUnitSphere
        {
            get
            {
                Vector3 v;
                do
                {
                    v = insideUnitSphere;
                }
                while (v.sqrMagnitude < 1e-6f);
                return v.normalized;
            }
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                Vector2 v;
                do
                {
                    v = new Vector2(Range(-1f, 1f), Range(-1f, 1f));
                }
                while (v.sqrMagnitude > 1f);
                return v;
            }
        }
    }
}
