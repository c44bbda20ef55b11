/*
 * Returns a uniform float from min up to max using one shared System.Random; for example, min 2,
 * max 5 and a draw of 0.5 give 3.5.
 */
using UnityEngine;
using System;

namespace Assets.Scripts.Common
{
    public static class RandomFloat
    {
        private static readonly System.Random random = new System.Random();

        public static float NextFloat(float min, float max)
        {
            double val = (random.NextDouble() * (max - min) + min);
            return (float)val;
        }
    }
}
