namespace Algorithm
{
    /// <summary>
    /// Plane coordinates of a point, or the increment between two points: x is north, y is east
    /// </summary>
    public class Coordinate
    {
        /// <summary>
        /// North component
        /// </summary>
        public double x;
        /// <summary>
        /// East component
        /// </summary>
        public double y;

        public Coordinate(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public static Coordinate operator +(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.x + b.x, a.y + b.y);
        }

        public static Coordinate operator -(Coordinate a, Coordinate b)
        {
            return new Coordinate(a.x - b.x, a.y - b.y);
        }

        public static Coordinate operator *(Coordinate a, double k)
        {
            return new Coordinate(a.x * k, a.y * k);
        }

        public static Coordinate operator /(Coordinate a, double k)
        {
            return new Coordinate(a.x / k, a.y / k);
        }
    }
}
