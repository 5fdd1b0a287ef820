/*
 * Computes survey traverses from the measured turning angles and leg lengths held in an array of
 * TraversePoint. It carries azimuths forward in radians, finds the angular and coordinate
 * misclosures against known points, and distributes them. Corrected angles, azimuths, increments
 * and coordinates are written back into the same array. calculate picks one routine by route type
 * and returns that routine's misclosure figures; isFbInRange and isTInRange then read fixed slots
 * of that array, so they must be given the array calculate returned for the same type.
 * points[i].azimuth and points[i].distance describe the leg leaving point i, while
 * points[i].deltaCor describes the leg arriving at point i.
 */
using System;

namespace Algorithm
{
    /// <summary>
    /// Each value selects the routine calculate runs and which result slots isFbInRange and
    /// isTInRange read; Branch, SingleConnexio and NoneConnexio are never checked for angular
    /// misclosure.
    /// </summary>
    public enum TraverseRouteType
    {
        Branch, Close1, Close2, DoubleConnexio, SingleConnexio, NoneConnexio
    }
    public enum LevelRouteType
    {
        GeneralBranch, Close, Connexio, ReturnBranch
    }


    public class TraverseCalculation
    {
        #region 预置属性
        /// <summary>
        /// Allowed angular misclosure; being static, a change applies to every instance at once.
        /// </summary>
        public static double fb_allow = 50;
        /// <summary>
        /// Allowed relative linear misclosure; isTInRangeHelper passes when 1/K is at most this,
        /// that is K of 4000 or more.
        /// </summary>
        public static double T_allow = 1.0 / 4000;
        #endregion

        #region 基础属性
        public TraverseRouteType type;
        public TraversePoint[] points;
        /// <summary>
        /// When true an azimuth advances as previous + angle − π; when false as previous − angle +
        /// π.
        /// </summary>
        public bool isLeft = true;
        /// <summary>
        /// The constructor does not set this field, so callers choose exterior angles by assigning
        /// false after construction; Close1 and Close2 then count each angle as 2π − angle when
        /// summing.
        /// </summary>
        public bool isInteriorAngle = true;
        #endregion

        /// <summary>
        /// 导线计算类的构造函数
        /// </summary>
        /// <param name="type">导线类型</param>
        /// <param name="points">导线点</param>
        /// <param name="isLeft">是否为左角</param>
        public TraverseCalculation(TraverseRouteType type, TraversePoint[] points, bool isLeft = true)
        {
            this.type = type;
            this.isLeft = isLeft;
            // The array is kept by reference, and every calculation writes its results into its
            // elements.
            this.points = points;
        }

        /// <summary>
        /// 根据导线类型计算
        /// </summary>
        /// <returns>返回值的含义依导线类型而定</returns>
        public double[] calculate()
        {
            // Stays null for a type value outside the enum, so callers get null rather than an
            // exception.
            double[] results = null;

            switch (this.type)
            {
                case TraverseRouteType.Branch:
                    results = this.calculateWhenBranch();
                    break;

                case TraverseRouteType.Close1:
                    results = this.calculateWhenClose1();
                    break;

                case TraverseRouteType.Close2:
                    results = this.calculateWhenClose2();
                    break;

                case TraverseRouteType.DoubleConnexio:
                    results = this.calculateWhenDoubleConnexio();
                    break;

                case TraverseRouteType.SingleConnexio:
                    results = this.calculateWhenSingleConnexio();
                    break;

                case TraverseRouteType.NoneConnexio:
                    results = this.calculateWhenNoneConnexio();
                    break;

                default:
                    break;
            }

            return results;
        }

        /// <summary>
        /// 无测角不计算
        /// </summary>
        /// <returns>返回值代表：f总</returns>
        private double[] calculateWhenBranch()
        {
            // Open traverse: the first two points are known, so the inverse of leg 0→1 gives the
            // starting azimuth and length, and each later point is placed from its measured angle
            // and the previous leg with no adjustment.
            int count = points.Length;
            double[] results = new double[1];
            double total = 0;

            // temp[0] is the azimuth and temp[1] the length of leg 0→1; they overwrite whatever
            // points[0] held.
            double[] temp = CoorConversion.BackwardCalculate(points[0].actualCor, points[1].actualCor);
            points[0].azimuth = temp[0];
            points[0].distance = temp[1];


            for (int i = 1; i < count; i++)
            {
                // The last point has no outgoing leg, so it only receives its increment from the
                // previous leg and needs no azimuth; with two points this branch runs at once and
                // merely rebuilds point 1 from point 0.
                if(i == count - 1)
                {
                    points[i].deltaCor = new Coordinate(Math.Cos(points[i - 1].azimuth), Math.Sin(points[i - 1].azimuth))
                        * points[i - 1].distance;
                    points[i].actualCor = points[i - 1].actualCor + points[i].deltaCor;
                    break;
                }

                // Example with a left angle: previous azimuth 1.0 rad and an angle of π (straight
                // on) give 1.0 + π − π = 1.0, so the direction is unchanged.
                if (isLeft)
                    points[i].azimuth = points[i - 1].azimuth + points[i].traverseAngle - Math.PI;
                else
                    points[i].azimuth = points[i - 1].azimuth - points[i].traverseAngle + Math.PI;

                double ub = 2 * Math.PI;
                // One shift of 2π is enough when the previous azimuth lies in [0, 2π] and the
                // angle in [0, 2π], since the raw value then lies in [−π, 3π].
                if (points[i].azimuth > ub)
                    points[i].azimuth -= ub;
                else if (points[i].azimuth < 0)
                    points[i].azimuth += ub;

                // x takes the cosine and y the sine of the azimuth, so x runs along azimuth zero.
                points[i].deltaCor = new Coordinate(Math.Cos(points[i - 1].azimuth), Math.Sin(points[i - 1].azimuth))
                    * points[i - 1].distance;
                points[i].actualCor = points[i - 1].actualCor + points[i].deltaCor;
            }

            // Sums the legs from 1→2 up to the last leg; the known leg 0→1 is left out, and this
            // sum is the only slot returned.
            for (int i = 1; i < count - 1; i++)
            {
                total += points[i].distance;
            }

            results[0] = total;

            return results;
        }

        /// <summary>
        /// 闭合导线类型之一，按照坐标格网方位取向闭合差计算
        /// </summary>
        /// <returns>返回值大小依次代表：fB f总 fz1 fz2 fz K</returns>
        private double[] calculateWhenClose1()
        {
            // Closed loop: points[0].actualCor and points[0].azimuth must be set beforehand,
            // because nothing here computes them.
            int count = points.Length;
            double[] results = new double[6];
            double fB = 0;

            #region  角度校正
            for (int i = 0; i < count; i++)
            {
                if (isInteriorAngle)
                    fB += points[i].traverseAngle;
                else
                    fB += 2 * Math.PI - points[i].traverseAngle;
            }
            // Interior angles of an n-sided polygon sum to (n − 2)π, so fB is the angular
            // misclosure; for example, 5 points whose angles sum to 3π + 0.0001 rad give fB =
            // 0.0001.
            fB -= (count - 2) * Math.PI;
            results[0] = fB;

            // Each angle gets an equal share, here 0.0001 / 5 = 0.00002 rad; interior angles drop
            // by it and exterior angles rise by it, because exterior = 2π − interior.
            double temp = fB / count;
            for (int i = 0; i < count; i++)
            {
                if (isInteriorAngle)
                    points[i].modifiedTraverseAngle = points[i].traverseAngle - temp;
                else
                    points[i].modifiedTraverseAngle = points[i].traverseAngle + temp;
            }
            #endregion

            #region  布设第2、3，。。。，n点

            // Azimuths start from the preset points[0].azimuth and use the corrected angles; the
            // corrected angle at point 0 is not used in this propagation.
            for (int i = 1; i < count; i++)
            {
                if (isLeft)
                    points[i].azimuth = points[i - 1].azimuth + points[i].modifiedTraverseAngle - Math.PI;
                else
                    points[i].azimuth = points[i - 1].azimuth - points[i].modifiedTraverseAngle + Math.PI;

                double ub = 2 * Math.PI;
                if (points[i].azimuth > ub)
                    points[i].azimuth -= ub;
                else if (points[i].azimuth < 0)
                    points[i].azimuth += ub;

                points[i].deltaCor = new Coordinate(Math.Cos(points[i - 1].azimuth), Math.Sin(points[i - 1].azimuth))
                    * points[i - 1].distance;
            }
            // The closing leg from the last point back to point 0 is stored on point 0, so every
            // leg of the loop has exactly one increment.
            points[0].deltaCor = new Coordinate(Math.Cos(points[count - 1].azimuth), Math.Sin(points[count - 1].azimuth))
                * points[count - 1].distance;
            #endregion

            #region  布设第1点
            double fX = 0;
            double fY = 0;
            double fD = 0;
            // Around a closed loop the increments should sum to zero, so fX and fY are the
            // coordinate misclosures and fD is the perimeter.
            for (int i = 0; i < count; i++)
            {
                fX += points[i].deltaCor.x;
                fY += points[i].deltaCor.y;
                fD += points[i].distance;
            }
            results[1] = fD;
            results[2] = fX;
            results[3] = fY;
            // results[4] is the total linear misclosure and results[5] is K = perimeter /
            // misclosure; for example, fX 0.03 and fY 0.04 give 0.05, and a perimeter of 500 gives
            // K = 10000. A zero misclosure makes K positive infinity.
            results[4] = MathTools.SqrtSumOfSquares(fX, fY);
            results[5] = fD / results[4];

            // Misclosure per unit length; each leg is corrected by it times its own length, so the
            // corrected increments sum to zero.
            Coordinate shorter = (new Coordinate(fX, fY)) / fD;

            // Coordinates are rebuilt from the fixed points[0].actualCor; point 0 keeps its
            // coordinates, and its corrected closing increment is only stored.
            for (int i = 1; i < count; i++)
            {
                points[i].modifiedDeltaCor = points[i].deltaCor - shorter * points[i - 1].distance;
                points[i].actualCor = points[i - 1].actualCor + points[i].modifiedDeltaCor;
            }
            points[0].modifiedDeltaCor = points[0].deltaCor - shorter * points[count - 1].distance;
            #endregion

            return results;
        }

        /// <summary>
        /// 闭合导线类型之一，按照两条起始边的坐标方位角之差与导线曲交点的角度之差计算fb
        /// </summary>
        /// <returns>返回值大小依次代表：fB f总 fz1 fz2 fz K</returns>
        private double[] calculateWhenClose2()
        {
            // ①首先使用起始边计算
            double temp = (CoorConversion.BackwardCalculate(points[0].actualCor, points[1].actualCor))[0];
            // The inverse of known points 0 and 1 gives the azimuth of edge 0→1, and the angle
            // held on points[0] turns it into points[1].azimuth; the loop itself is points 1 to
            // count − 1.
            if (isLeft)
                points[1].azimuth = temp - Math.PI + points[0].traverseAngle;
            else
                points[1].azimuth = temp + Math.PI - points[0].traverseAngle;

            double ub = 2 * Math.PI;
            if (points[1].azimuth > ub)
                points[1].azimuth -= ub;
            else if (points[1].azimuth < 0)
                points[1].azimuth += ub;

            // This connecting angle takes no share of the loop correction.
            points[0].modifiedTraverseAngle = points[0].traverseAngle;

            // ②计算后面的角度和
            int count = points.Length;
            double[] results = new double[6];
            double fB = 0;

            #region  角度校正
            // Only points 1 to count − 1 form the polygon, which is count − 1 vertices and hence
            // an interior sum of (count − 3)π; for example, count 6 gives 5 vertices and 3π.
            for (int i = 1; i < count; i++)
            {
                if (isInteriorAngle)
                    fB += points[i].traverseAngle;
                else
                    fB += 2 * Math.PI - points[i].traverseAngle;
            }
            fB -= (count - 3) * Math.PI;
            results[0] = fB;

            // The share is split over those count − 1 angles.
            temp = fB / (count - 1);
            for (int i = 1; i < count; i++)
            {
                if (isInteriorAngle)
                    points[i].modifiedTraverseAngle = points[i].traverseAngle - temp;
                else
                    points[i].modifiedTraverseAngle = points[i].traverseAngle + temp;
            }
            #endregion

            #region  布设第2、3，。。。，n点

            // ③基于后面的角的校正值
            for (int i = 2; i < count; i++)
            {
                // Propagation starts at point 2 because points[1].azimuth was fixed from the start
                // edge above; ub is reused from there.
                if (isLeft)
                    points[i].azimuth = points[i - 1].azimuth + points[i].modifiedTraverseAngle - Math.PI;
                else
                    points[i].azimuth = points[i - 1].azimuth - points[i].modifiedTraverseAngle + Math.PI;

                if (points[i].azimuth > ub)
                    points[i].azimuth -= ub;
                else if (points[i].azimuth < 0)
                    points[i].azimuth += ub;

                // Each increment is the leg arriving at point i; the closing leg from the last
                // point back to point 1 is stored on point 1 just below.
                points[i].deltaCor = new Coordinate(Math.Cos(points[i - 1].azimuth), Math.Sin(points[i - 1].azimuth))
                    * points[i - 1].distance;
            }

            // ④人工添加第1点的方位角
            points[1].deltaCor = new Coordinate(Math.Cos(points[count - 1].azimuth), Math.Sin(points[count - 1].azimuth))
                * points[count - 1].distance;
            #endregion

            #region  布设第1点（共用闭合导线的函数代码）
            double fX = 0;
            double fY = 0;
            double fD = 0;
            // Same misclosure and K as the first closed form, but over the loop legs only, leaving
            // out edge 0→1.
            for (int i = 1; i < count; i++)
            {
                fX += points[i].deltaCor.x;
                fY += points[i].deltaCor.y;
                fD += points[i].distance;
            }
            results[1] = fD;
            results[2] = fX;
            results[3] = fY;
            results[4] = MathTools.SqrtSumOfSquares(fX, fY);
            results[5] = fD / results[4];

            Coordinate shorter = (new Coordinate(fX, fY)) / fD;

            // Coordinates are rebuilt from the known points[1].actualCor, so points 0 and 1 keep
            // their coordinates.
            for (int i = 2; i < count; i++)
            {
                points[i].modifiedDeltaCor = points[i].deltaCor - shorter * points[i - 1].distance;
                points[i].actualCor = points[i - 1].actualCor + points[i].modifiedDeltaCor;
            }
            points[1].modifiedDeltaCor = points[1].deltaCor - shorter * points[count - 1].distance;
            #endregion

            return results;
        }

        /// <summary>
        /// 导线计算类型之一，计算附合导线
        /// </summary>
        /// <returns>返回值大小依次代表：fB f总 fz1 fz2 fz K</returns>
        private double[] calculateWhenDoubleConnexio()
        {
            // Connecting traverse between two known edges: points 0 and 1 form the start edge and
            // points count − 2 and count − 1 the end edge, so all four must have actualCor set.
            int count = points.Length;
            double[] results = new double[6];

            // ①  求①→②的方位角
            double[] temp = CoorConversion.BackwardCalculate(points[0].actualCor, points[1].actualCor);
            // The corrected azimuth of the start edge is fixed to the known value, so the
            // corrected propagation starts from the same direction.
            points[0].azimuth = temp[0];
            points[0].modifiedAzimuth = temp[0];
            points[0].distance = temp[1];

            // ② 求②～（n -1 ）的方位角
            for (int i = 1; i < count - 1; i++)
            {
                // Raw angles at points 1 to count − 2 carry the azimuth up to points[count −
                // 2].azimuth, the computed direction of the end edge.
                if (isLeft)
                    points[i].azimuth = points[i - 1].azimuth + points[i].traverseAngle - Math.PI;
                else
                    points[i].azimuth = points[i - 1].azimuth - points[i].traverseAngle + Math.PI;

                double ub = 2 * Math.PI;
                if (points[i].azimuth > ub)
                    points[i].azimuth -= ub;
                else if (points[i].azimuth < 0)
                    points[i].azimuth += ub;
            }

            // ③ 角度表差计算
            double tempAngle = (CoorConversion.BackwardCalculate(points[count - 2].actualCor, points[count - 1].actualCor))[0];
            // Angular misclosure is the computed azimuth of the last leg minus the known azimuth
            // of the end edge from count-2 to count-1, brought into [-π, π).
            results[0] = MathTools.ProcessRadInNormalRange(points[count - 2].azimuth - tempAngle + Math.PI) - Math.PI;

            // ④ 角度格式分配
            tempAngle = results[0] / (count - 2);
            // The angular misclosure is shared equally over the count − 2 measured angles; for
            // example, count 6 and fB = 20 arcseconds give 5 arcseconds each. Left angles lose the
            // share and right angles gain it, since a right angle turns the azimuth the opposite
            // way. For the wrap above, a computed 359°59′50″ against a known 0° yields −10″.
            for (int i = 1; i < count - 1; i++)
            {
                if (isLeft)
                    points[i].modifiedTraverseAngle = points[i].traverseAngle - tempAngle;
                else
                    points[i].modifiedTraverseAngle = points[i].traverseAngle + tempAngle;
            }

            // ⑤根据分配了的方位角平差值计算方位角
            // 准备   ①坐标增量和 ②距离和
            double total = 0;
            double fX = 0;
            double fY = 0;
            // Corrected azimuths are rebuilt from the known start azimuth. Increments run from leg
            // 1→2 (stored on point 2) to leg (count − 3)→(count − 2), and total sums exactly those
            // legs, so both known edges are left out of each.
            for (int i = 1; i < count - 1; i++)
            {
                if (isLeft)
                    points[i].modifiedAzimuth = points[i - 1].modifiedAzimuth + points[i].modifiedTraverseAngle - Math.PI;
                else
                    points[i].modifiedAzimuth = points[i - 1].modifiedAzimuth - points[i].modifiedTraverseAngle + Math.PI;

                double ub = 2 * Math.PI;
                if (points[i].modifiedAzimuth > ub)
                    points[i].modifiedAzimuth -= ub;
                else if (points[i].modifiedAzimuth < 0)
                    points[i].modifiedAzimuth += ub;

                // 准备 ①  坐标增量和
                if (i != 1)
                {
                    points[i].deltaCor = new Coordinate(Math.Cos(points[i - 1].modifiedAzimuth), Math.Sin(points[i - 1].modifiedAzimuth))
                        * points[i - 1].distance;
                    fX += points[i].deltaCor.x;
                    fY += points[i].deltaCor.y;
                }

                // 准备 ②  距离和〈总和〉
                if (i != count - 2)
                    total += points[i].distance;
            }

            results[1] = total;
            // Subtracting the known vector from point 1 to point count − 2 turns the increment
            // sums into the coordinate misclosures.
            fX -= points[count - 2].actualCor.x - points[1].actualCor.x;
            fY -= points[count - 2].actualCor.y - points[1].actualCor.y;
            results[2] = fX;
            results[3] = fY;
            results[4] = MathTools.SqrtSumOfSquares(fX, fY);
            results[5] = total / results[4];

            //⑥ 分配坐标变量
            Coordinate shorter = (new Coordinate(fX, fY)) / total;

            // Corrections are proportional to leg length, so rebuilding from point 1 ends at point
            // count − 2 on its known coordinates, up to rounding, which the last pass overwrites.
            for (int i = 2; i < count - 1; i++)
            {
                points[i].modifiedDeltaCor = points[i].deltaCor - shorter * points[i - 1].distance;
                points[i].actualCor = points[i - 1].actualCor + points[i].modifiedDeltaCor;
            }

            return results;
        }

        /// <summary>
        /// 导线计算类型之一，计算单侧连接导线（符合导线）
        /// </summary>
        /// <returns>返回值大小依次代表：f总 fz1 fz2 fz K</returns>
        private double[] calculateWhenSingleConnexio()
        {
            // Only the start edge 0→1 and the end point count − 1 are known, so there is no
            // azimuth check, the result has five slots with K in results[4], and the increments
            // use uncorrected azimuths.
            int count = points.Length;
            double[] results = new double[5];

            #region  计算角度误差···
            double[] temp = CoorConversion.BackwardCalculate(points[0].actualCor, points[1].actualCor);
            points[0].azimuth = temp[0];
            points[0].distance = temp[1];

            double total = 0;
            double fX = 0;
            double fY = 0;

            //② 求②～（n -1 ）的方位角
            for (int i = 1; i < count - 1; i++)
            {
                if (isLeft)
                    points[i].azimuth = points[i - 1].azimuth + points[i].traverseAngle - Math.PI;
                else
                    points[i].azimuth = points[i - 1].azimuth - points[i].traverseAngle + Math.PI;

                double ub = 2 * Math.PI;
                if (points[i].azimuth > ub)
                    points[i].azimuth -= ub;
                else if (points[i].azimuth < 0)
                    points[i].azimuth += ub;

                // Increments start at point 2, the leg from known point 1; leg 0→1 joins neither
                // the coordinate sums nor total.
                if (i != 1)
                {
                    points[i].deltaCor = new Coordinate(Math.Cos(points[i - 1].azimuth), Math.Sin(points[i - 1].azimuth))
                        * points[i - 1].distance;
                    fX += points[i].deltaCor.x;
                    fY += points[i].deltaCor.y;
                }

                total += points[i].distance;
            }

            // The last leg, into the known end point, is added after the loop because the loop
            // stops before count − 1.
            points[count - 1].deltaCor = new Coordinate(Math.Cos(points[count - 2].azimuth), Math.Sin(points[count - 2].azimuth))
                        * points[count - 2].distance;
            fX += points[count - 1].deltaCor.x;
            fY += points[count - 1].deltaCor.y;

            results[0] = total;
            // fX and fY become the misclosure between the computed and the known end point, both
            // measured from point 1.
            fX -= points[count - 1].actualCor.x - points[1].actualCor.x;
            fY -= points[count - 1].actualCor.y - points[1].actualCor.y;
            results[1] = fX;
            results[2] = fY;
            results[3] = MathTools.SqrtSumOfSquares(fX, fY);
            results[4] = results[0] / results[3];
            #endregion

            #region  坐标增量计算
            // Same length-proportional distribution as the connecting traverse; the last pass
            // rewrites point count − 1 to its known position, up to rounding.
            Coordinate shorter = (new Coordinate(fX, fY)) / total;

            for (int i = 2; i < count; i++)
            {
                points[i].modifiedDeltaCor = points[i].deltaCor - shorter * points[i - 1].distance;
                points[i].actualCor = points[i - 1].actualCor + points[i].modifiedDeltaCor;
            }
            #endregion

            return results;
        }

        /// <summary>
        /// 导线计算类型之一，计算无连接导线
        /// </summary>
        /// <returns>返回值大小依次代表：已知方位角 计算方位角 已知距离 计算距离 缩放比 旋转角 K</returns>
        private double[] calculateWhenNoneConnexio()
        {
            // Only the first and last coordinates are known, and points[0].azimuth is a preset
            // trial value. The traverse is computed freely, then rotated and scaled about point 0
            // so that its end lands on the known end point.
            int count = points.Length;
            double[] results = new double[7];
            double[] temp1, temp2;

            double total = 0;
            Coordinate totalCor = points[0].actualCor;
            // totalCor accumulates the computed position of the end point, and total the lengths
            // of every leg from 0→1 to (count − 2)→(count − 1).
            for (int i = 1; i < count - 1; i++)
            {
                total += points[i - 1].distance;

                if (isLeft)
                    points[i].azimuth = points[i - 1].azimuth + points[i].traverseAngle - Math.PI;
                else
                    points[i].azimuth = points[i - 1].azimuth - points[i].traverseAngle + Math.PI;

                double ub = 2 * Math.PI;
                if (points[i].azimuth > ub)
                    points[i].azimuth -= ub;
                else if (points[i].azimuth < 0)
                    points[i].azimuth += ub;

                points[i].deltaCor = new Coordinate(Math.Cos(points[i - 1].azimuth), Math.Sin(points[i - 1].azimuth))
                    * points[i - 1].distance;
                totalCor += points[i].deltaCor;
            }
            points[count - 1].deltaCor = new Coordinate(Math.Cos(points[count - 2].azimuth), Math.Sin(points[count - 2].azimuth))
                * points[count - 2].distance;
            totalCor += points[count - 1].deltaCor;
            total += points[count - 2].distance;

            // temp1 is the known chord from start to end and temp2 the computed one, each as
            // azimuth then length.
            temp1 = CoorConversion.BackwardCalculate(points[0].actualCor, points[count - 1].actualCor);
            temp2 = CoorConversion.BackwardCalculate(points[0].actualCor, totalCor);

            results[0] = temp1[0];
            results[2] = temp1[1];
            results[1] = temp2[0];
            results[3] = temp2[1];

            // Rotation and scale map the computed chord onto the known one; for example, known
            // 100.02 at 1.00 rad against computed 100.00 at 0.99 rad gives a rotation of 0.01 rad
            // and a scale of 1.0002.
            double angle = temp1[0] - temp2[0];
            double distance = temp1[1] / temp2[1];

            results[5] = angle;
            results[4] = distance;
            // K compares total length with the chord length difference only; equal lengths divide
            // by zero, giving positive infinity, which isTInRangeHelper accepts.
            results[6] = total / Math.Abs(temp1[1] - temp2[1]);

            // Corrected azimuths are not wrapped into [0, 2π]; cosine and sine accept any angle.
            for (int i = 0; i < count - 1; i++)
            {
                points[i].modifiedAzimuth = points[i].azimuth + angle;
                points[i].modifiedDistance = distance * points[i].distance;
            }

            // Rebuilding from point 0 with rotated and scaled legs puts the last point on the
            // known end, up to rounding, and overwrites its stored coordinates.
            for (int i = 1; i < count; i++)
            {
                points[i].modifiedDeltaCor = new Coordinate(Math.Cos(points[i - 1].modifiedAzimuth), Math.Sin(points[i - 1].modifiedAzimuth))
                    * points[i - 1].modifiedDistance;
                points[i].actualCor = points[i - 1].actualCor + points[i].modifiedDeltaCor;
            }

            return results;
        }


        /// <summary>
        /// 根据上点对应的方位角来确定下一个点的方位角
        /// </summary>
        /// <param name="azimuth1">上点的方位角</param>
        /// <param name="traverseAngle">测角结果</param>
        /// <param name="isLeft">是否测左面的角</param>
        public static double getAzimuth(double azimuth1, double traverseAngle, bool isLeft)
        {
            // Takes degrees but returns radians after ProcessRadInNormalRange; for example, an
            // azimuth of 30° with a left angle of 180° returns 30° in radians, about 0.5236.
            azimuth1 = MathTools.Deg2Rad(azimuth1);
            traverseAngle = MathTools.Deg2Rad(traverseAngle);
            double result;

            if (isLeft)
            {
                result = azimuth1 + traverseAngle - Math.PI;
            }
            else
            {
                result = azimuth1 + Math.PI - traverseAngle;
            }

            result = MathTools.ProcessRadInNormalRange(result);

            return result;
        }

        /// <summary>
        /// 判断单个fb或者总的fb是否在范围
        /// </summary>
        /// <param name="results"></param>
        /// <returns></returns>
        public bool isFbInRange(double[] results)
        {
            // Only the types whose routine stores an angular misclosure in results[0] are checked;
            // the rest return true without reading results.
            switch (this.type)
            {
                case TraverseRouteType.Close1:
                case TraverseRouteType.Close2:
                    return this.isFbInRangeHelper(results[0]);
                case TraverseRouteType.DoubleConnexio:
                    return this.isFbInRangeHelper(results[0]);
                default:
                    return true;
            }
        }

        /// <summary>
        /// 导线是否满足检查
        /// </summary>
        /// <param name="result">获得的那个结果</param>
        /// <returns></returns>
        private bool isFbInRangeHelper(double result)
        {
            // fb_allow is in arcseconds and fB in radians.
            if (Math.Abs(result) <= MathTools.Deg2Rad(fb_allow / 3600))
                return true;
            else
                return false;
        }


        /// <summary>
        /// 判断导线全长相对闭合差是否在范围
        /// </summary>
        /// <param name="results"></param>
        /// <returns></returns>
        public bool isTInRange(double[] results)
        {
            // K sits in results[5] for the closed and connecting forms, in results[4] for the
            // single connecting form and in results[6] for the free form; Branch and unknown types
            // pass unchecked.
            switch (this.type)
            {
                case TraverseRouteType.Close1:
                case TraverseRouteType.Close2:
                case TraverseRouteType.DoubleConnexio:
                    return this.isTInRangeHelper(results[5]);
                case TraverseRouteType.SingleConnexio:
                    return this.isTInRangeHelper(results[4]);
                case TraverseRouteType.NoneConnexio:
                    return this.isTInRangeHelper(results[6]);
                default:
                    return true;
            }
        }

        /// <summary>
        /// 导线是否满足检查
        /// </summary>
        /// <param name="result">获得的那个结果</param>
        /// <returns></returns>
        private bool isTInRangeHelper(double result)
        {
            // result is K, so 1/K ≤ 1/4000 means K ≥ 4000; for example, K 10000 gives 0.0001 and
            // passes, and K 2000 gives 0.0005 and fails. An infinite K gives 0 and passes.
            if (Math.Abs(1 / result) <= T_allow)
                return true;
            else
                return false;
        }
    }
}
