using System;

namespace Algorithm
{
    /// <summary>
    /// Small numeric helpers
    /// </summary>
    public static class MathTools
    {
        /// <summary>
        /// √(a² + b²)
        /// </summary>
        public static double SqrtSumOfSquares(double a, double b)
        {
            return Math.Sqrt(a * a + b * b);
        }

        /// <summary>
        /// Degrees to radians
        /// </summary>
        public static double Deg2Rad(double degrees)
        {
            return degrees * Math.PI / 180;
        }

        /// <summary>
        /// Brings any angle in radians into [0, 2π)
        /// </summary>
        public static double ProcessRadInNormalRange(double rad)
        {
            rad %= 2 * Math.PI;
            return rad < 0 ? rad + 2 * Math.PI : rad;
        }
    }
}
