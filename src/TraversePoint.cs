namespace Algorithm
{
    /// <summary>
    /// One station of a traverse; angles are in radians
    /// </summary>
    public class TraversePoint
    {
        /// <summary>
        /// Coordinates of the station: known ones are given, the others are computed
        /// </summary>
        public Coordinate actualCor;
        /// <summary>
        /// Coordinate increment of the leg arriving at the station
        /// </summary>
        public Coordinate deltaCor;
        /// <summary>
        /// Increment of the arriving leg after the misclosure is distributed
        /// </summary>
        public Coordinate modifiedDeltaCor;
        /// <summary>
        /// Azimuth of the leg leaving the station
        /// </summary>
        public double azimuth;
        /// <summary>
        /// Adjusted azimuth of the leg leaving the station
        /// </summary>
        public double modifiedAzimuth;
        /// <summary>
        /// Length of the leg leaving the station
        /// </summary>
        public double distance;
        /// <summary>
        /// Scaled length of the leg leaving the station
        /// </summary>
        public double modifiedDistance;
        /// <summary>
        /// Measured angle
        /// </summary>
        public double traverseAngle;
        /// <summary>
        /// Measured angle after the angular misclosure is distributed
        /// </summary>
        public double modifiedTraverseAngle;
    }
}
