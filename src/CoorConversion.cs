using System;

namespace Algorithm
{
    /// <summary>
    /// Conversions between coordinates and azimuth with distance
    /// </summary>
    public static class CoorConversion
    {
        /// <summary>
        /// Inverse problem: azimuth and distance from one point to another
        /// </summary>
        /// <param name="from">Start point</param>
        /// <param name="to">End point</param>
        /// <returns>Azimuth in radians in [0, 2π), distance</returns>
        public static double[] BackwardCalculate(Coordinate from, Coordinate to)
        {
            double dx = to.x - from.x;
            double dy = to.y - from.y;
            return new double[] { MathTools.ProcessRadInNormalRange(Math.Atan2(dy, dx)), MathTools.SqrtSumOfSquares(dx, dy) };
        }
    }
}
