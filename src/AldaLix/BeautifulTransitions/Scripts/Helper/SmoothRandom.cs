using UnityEngine;

namespace AldaLix.BeautifulTransitions.Scripts.Helper
{
    public class SmoothRandom
    {
        /// <summary>
        /// Shared by all calls and created lazily by Get().
        /// </summary>
        private static FractalNoise s_Noise;

        public static Vector3 GetVector3(float speed)
        {
            // It's necessary to divide by 100 because otherwise the Hz is too high and the vector flickers
            var position = Time.time * 0.01f *speed;

            return new Vector3(
                Get().HybridMultifractal(position, 15.73f, 0.58f),
                Get().HybridMultifractal(position, 63.94f, 0.58f),
                Get().HybridMultifractal(position, 0.2f, 0.58f));
        }

        public static Vector2 GetVector2(float speed)
        {
            float position = Time.time * 0.01f * speed;

            return new Vector2(
                Get().HybridMultifractal(position, 15.73f, 0.58f),
                Get().HybridMultifractal(position, 63.94f, 0.58f));
        }

        public static float Get(float speed)
        {
            //Time.time * 0.01 is necessary because otherwise the Hz is too high and the vector flickers
            var position = Time.time * 0.01f * speed;

            // Scaled by 0.01 a second time, so at equal speed this drifts 100 times slower than
            // the vector versions.
            return Get().HybridMultifractal(position * 0.01f, 15.7f, 0.65f);
        }

        private static FractalNoise Get()
        {
            return s_Noise ?? (s_Noise = new FractalNoise(1.27f, 2.04f, 8.36f));
        } 
  
    }
}
