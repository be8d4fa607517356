// Stand-in for the fractal noise of the transitions asset (sampled by SmoothRandom): an own,
// deterministic 2D gradient (Perlin) noise and Musgrave's hybrid multifractal sum over octaves.
// No Unity types needed.
using System;

namespace AldaLix.BeautifulTransitions.Scripts.Helper
{
    public class FractalNoise
    {
        private readonly float _lacunarity;
        private readonly float _octaves;
        /// <summary>Spectral weight of octave i: lacunarity^(-H * i).</summary>
        private readonly float[] _exponents;

        /// <param name="inH">fractal increment: higher values make the finer octaves weaker</param>
        /// <param name="inLacunarity">frequency step between octaves</param>
        /// <param name="inOctaves">number of octaves; the fraction adds part of one more</param>
        public FractalNoise(float inH, float inLacunarity, float inOctaves)
        {
            _lacunarity = inLacunarity;
            _octaves = inOctaves;
            // One weight per whole octave, plus one for the fractional remainder.
            _exponents = new float[Math.Max(0, (int)inOctaves) + 2];
            for (var i = 0; i < _exponents.Length; i++)
            {
                _exponents[i] = (float)Math.Pow(inLacunarity, -inH * i);
            }
        }

        /// <summary>
        /// Hybrid multifractal: each octave's (noise + offset) is weighted by the octaves before
        /// it, so smooth valleys stay smooth and peaks get rough.
        /// </summary>
        public float HybridMultifractal(float x, float y, float offset)
        {
            var result = (Noise(x, y) + offset) * _exponents[0];
            var weight = result;
            x *= _lacunarity;
            y *= _lacunarity;

            var wholeOctaves = (int)_octaves;
            var i = 1;
            for (; weight > 0.001f && i < wholeOctaves; i++)
            {
                if (weight > 1f) weight = 1f;
                var signal = (Noise(x, y) + offset) * _exponents[i];
                result += weight * signal;
                weight *= signal;
                x *= _lacunarity;
                y *= _lacunarity;
            }

            var remainder = _octaves - wholeOctaves;
            if (remainder > 0f)
            {
                result += remainder * Noise(x, y) * _exponents[i];
            }
            return result;
        }

        /// <summary>2D gradient noise, about -0.7..0.7, zero on the integer lattice.</summary>
        private static float Noise(float x, float y)
        {
            var xFloor = (float)Math.Floor(x);
            var yFloor = (float)Math.Floor(y);
            var x0 = (int)xFloor;
            var y0 = (int)yFloor;
            var fx = x - xFloor;
            var fy = y - yFloor;

            var n00 = Gradient(Hash(x0, y0), fx, fy);
            var n10 = Gradient(Hash(x0 + 1, y0), fx - 1f, fy);
            var n01 = Gradient(Hash(x0, y0 + 1), fx, fy - 1f);
            var n11 = Gradient(Hash(x0 + 1, y0 + 1), fx - 1f, fy - 1f);

            var u = Fade(fx);
            var v = Fade(fy);
            return Lerp(Lerp(n00, n10, u), Lerp(n01, n11, u), v);
        }

        // 6t^5 - 15t^4 + 10t^3: first and second derivatives are zero at 0 and 1, so the noise is
        // smooth across lattice cells.
        private static float Fade(float t)
        {
            return t * t * t * (t * (t * 6f - 15f) + 10f);
        }

        private static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        // Integer hash of a lattice point (multiply and xor-shift mixing); fixed, so the noise is
        // the same on every run.
        private static uint Hash(int x, int y)
        {
            unchecked
            {
                var h = (uint)x * 0x8DA6B343u ^ (uint)y * 0xD8163841u;
                h ^= h >> 13;
                h *= 0x85EBCA6Bu;
                h ^= h >> 16;
                return h;
            }
        }

        private const float Diagonal = 0.70710678f;

        // Dot product of the offset with one of eight unit gradients chosen by the hash.
        private static float Gradient(uint hash, float dx, float dy)
        {
            switch (hash & 7u)
            {
                case 0: return dx;
                case 1: return -dx;
                case 2: return dy;
                case 3: return -dy;
                case 4: return (dx + dy) * Diagonal;
                case 5: return (-dx + dy) * Diagonal;
                case 6: return (dx - dy) * Diagonal;
                default: return (-dx - dy) * Diagonal;
            }
        }
    }
}
