using System;

namespace Algorithm
{
    /// <summary>
    /// Вершина нивелирного хода
    /// </summary>
    [Serializable]
    public class LevelPoint
    {
        /// <summary>
        /// Идентификатор вершины нивелирного хода
        /// </summary>
        public string id;
        /// <summary>
        /// Задний визир нивелирного хода
        /// </summary>
        public double[] backSights;
        /// <summary>
        /// Передний визир нивелирного хода
        /// </summary>
        public double[] foreSights;
        /// <summary>
        /// Расстояние взгляда
        /// </summary>
        public double distance;
        /// <summary>
        /// Отметка вершины
        /// </summary>
        public double height;
        /// <summary>
        /// Инициализация класса вершиной 
        /// </summary>
        /// <param name="backSights">Задний визир</param>
        /// <param name="foreSights">Передний визир</param>
        /// <param name="height">Отметка</param>
        /// <param name="id">Идентификатор</param>
        public LevelPoint(double[] backSights, double[] foreSights, double height, string id = null)
        {
            // The arrays are stored by reference, so later changes made by the caller show up in
            // this station.
            this.backSights = backSights;
            this.foreSights = foreSights;
            this.height = height;
            this.id = id;
        }
        /// <summary>
        /// Инициализация класса вершиной
        /// </summary>
        /// <param name="backSights">Задний визир</param>
        /// <param name="height">Отметка</param>
        /// <param name="id">Идентификатор</param>
        public LevelPoint(double[] backSights, double height, string id = null)
        {
            this.backSights = backSights;
            this.height = height;
            this.id = id;
        }
        /// <summary>
        /// Инициализация класса вершиной
        /// </summary>
        /// <param name="height">Отметка</param>
        /// <param name="foreSights">Передний визир</param>
        /// <param name="id">Идентификатор</param>
        public LevelPoint(double height, double[] foreSights, string id = null)
        {
            // The height-first parameter order is what separates this overload from the one taking
            // back sights and a height; swapping the arguments selects the other constructor.
            this.foreSights = foreSights;
            this.height = height;
            this.id = id;
        }
        /// <summary>
        /// Инициализация класса вершиной
        /// </summary>
        /// <param name="backSights">Задний визир</param>
        /// <param name="foreSights">Передний визир</param>
        /// <param name="id">Идентификатор</param>
        public LevelPoint(double[] backSights, double[] foreSights, string id = null)
        {
            // Height is not set and stays zero, which cannot be told apart from a real zero
            // elevation.
            this.backSights = backSights;
            this.foreSights = foreSights;
            this.id = id;
        }
        /// <summary>
        /// Инициализация класса вершиной
        /// </summary>
        /// <param name="foreSights">Передний визир</param>
        /// <param name="id">Идентификатор</param>
        public LevelPoint(double[] foreSights, string id = null)
        {
            // Back sights stay null here; distance and height keep their default of zero.
            this.foreSights = foreSights;
            this.id = id;
        }
        /// <summary>
        /// Инициализация класса вершиной
        /// </summary>
        /// <param name="sightsCount">Количество точек</param>
        /// <param name="id">Идентификатор</param>
        public LevelPoint(int sightsCount, string id = null)
        {
            // Both arrays get the same length, one slot per reading, and start filled with zeros;
            // a negative count throws OverflowException.
            this.backSights = new double[sightsCount];
            this.foreSights = new double[sightsCount];
            this.id = id;
        }
        /// <summary>
        /// Создание копии вершины нивелирного хода
        /// </summary>
        /// <returns>Копия вершины нивелирного хода</returns>
        public LevelPoint Clone()
        {
            // MemberwiseClone copies id, distance and height by value, but the two arrays would
            // still be shared with the original; they are replaced on the next lines so that
            // editing a reading in the copy leaves this station unchanged.
            LevelPoint copy = (LevelPoint)MemberwiseClone();
            // A null array stays null in the copy, so a station built without back sights clones
            // without an exception.
            copy.backSights = backSights == null ? null : (double[])backSights.Clone();
            copy.foreSights = foreSights == null ? null : (double[])foreSights.Clone();
            return copy;
        }
    }
}
