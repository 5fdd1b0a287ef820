/*
 * Runs TraverseCalculation on readings made from made-up true coordinates. Measure takes each
 * station's exact left or right angle and the length of the leg leaving it, then adds a chosen
 * angle error and a length error per leg. Known, Close1 and Close2 set the given stations for each
 * route type. Each test calls calculate once and reads the returned array by index for that route
 * type. It compares those values with misclosures predicted from the added errors and checks that
 * the computed stations land near the truth. The last tests cover the two tolerance checks and
 * getAzimuth.
 */
using System;
using System.Linq;
using Algorithm;
using Xunit;

public class TraverseCalculationTests
{
    /// <summary>
    /// One arc second in radians, π / 648000, about 4.848e-6.
    /// </summary>
    const double Second = Math.PI / 180 / 3600;

    // Made-up true stations, x north and y east in metres: an open route, and a closed loop that
    // turns left at every station, so that its left angles are its interior angles.
    static readonly Coordinate[] Route =
    {
        new Coordinate(1000, 1000), new Coordinate(1100, 1050), new Coordinate(1160, 1230),
        new Coordinate(1120, 1420), new Coordinate(1210, 1600), new Coordinate(1290, 1720)
    };
    static readonly Coordinate[] Loop =
    {
        new Coordinate(1000, 1000), new Coordinate(1050, 1210), new Coordinate(1230, 1260),
        new Coordinate(1310, 1090), new Coordinate(1180, 940)
    };
    // Known point outside the loop; the edge from it to Loop[0] orients a Close2 traverse.
    static readonly Coordinate Outside = new Coordinate(850, 930);

    /// <summary>
    /// The inner % can leave a negative value: −π/2 becomes 3π/2 once 2π is added. The outer % then
    /// folds anything at or past 2π back below it, for example 5π/2 to π/2.
    /// </summary>
    static double Norm(double a) => (a % (2 * Math.PI) + 2 * Math.PI) % (2 * Math.PI);
    static double Az(Coordinate from, Coordinate to) => Norm(Math.Atan2(to.y - from.y, to.x - from.x));
    static double Dist(Coordinate a, Coordinate b) => Math.Sqrt(Math.Pow(b.x - a.x, 2) + Math.Pow(b.y - a.y, 2));
    /// <summary>
    /// Azimuths grow clockwise, so this is the clockwise turn from the back direction to the
    /// forward one. For example, arriving from the south and leaving east gives Norm(90° − 180°) =
    /// 270°.
    /// </summary>
    static double LeftAngle(Coordinate prev, Coordinate at, Coordinate next) => Norm(Az(at, next) - Az(at, prev));

    // What a surveyor measures along the true stations: at each, the left (or right) angle plus
    // angleError and the length of the leg leaving it plus its distance error. Both wrap round
    // from the last station to the first; the routes that are not closed never read those.
    static TraversePoint[] Measure(Coordinate[] truth, double angleError, double[] distanceErrors, bool isLeft = true)
    {
        int n = truth.Length;
        return Enumerable.Range(0, n).Select(i =>
        {
            // Adding n before % keeps the index non-negative at i = 0, so station 0 takes its back
            // direction from the last station.
            double left = LeftAngle(truth[(i + n - 1) % n], truth[i], truth[(i + 1) % n]);
            // A right angle is 2π minus the left one, and angleError is added after that choice,
            // so a positive error makes either kind of angle read large.
            return new TraversePoint
            {
                traverseAngle = (isLeft ? left : 2 * Math.PI - left) + angleError,
                distance = Dist(truth[i], truth[(i + 1) % n]) + distanceErrors[i]
            };
        }).ToArray();
    }

    /// <summary>
    /// Only station 0's coordinates and the azimuth of its leg to station 1 are given; the tests
    /// expect calculate to fill in every other actualCor.
    /// </summary>
    static TraversePoint[] Close1(double angleError, double[] distanceErrors)
    {
        TraversePoint[] points = Measure(Loop, angleError, distanceErrors);
        points[0].actualCor = Loop[0];
        points[0].azimuth = Az(Loop[0], Loop[1]);
        return points;
    }

    // The known outside point first, holding the angle at Loop[0] from it to Loop[1], then the loop.
    static TraversePoint[] Close2(double angleError, double[] distanceErrors)
    {
        var outside = new TraversePoint { actualCor = Outside, traverseAngle = LeftAngle(Outside, Loop[0], Loop[1]) };
        // Putting the outside point first shifts each loop station up one index, so Loop[0]
        // becomes points[1], and AssertAdjusted is given offset 1.
        TraversePoint[] points = new[] { outside }.Concat(Measure(Loop, angleError, distanceErrors)).ToArray();
        points[1].actualCor = Loop[0];
        return points;
    }

    /// <summary>
    /// Known sets the listed stations in place and returns the same array, so a call can wrap
    /// Measure directly.
    /// </summary>
    static TraversePoint[] Known(TraversePoint[] points, Coordinate[] truth, params int[] known)
    {
        foreach (int i in known)
            points[i].actualCor = truth[i];
        return points;
    }

    // Misclosure of the legs from station first to station last when only their lengths are off.
    static Coordinate Misclosure(Coordinate[] truth, double[] distanceErrors, int first, int last)
    {
        var f = new Coordinate(0, 0);
        for (int i = first; i < last; i++)
        {
            double az = Az(truth[i], truth[(i + 1) % truth.Length]);
            // Each length error moves the far end along that leg's true direction. For example,
            // +0.02 m on a leg heading due east adds (0, 0.02). Angle errors are ignored, so the
            // tests compared against this give every angle the same error or none.
            f = f + new Coordinate(Math.Cos(az), Math.Sin(az)) * distanceErrors[i];
        }
        return f;
    }

    static void Near(Coordinate expected, Coordinate actual, double tolerance)
    {
        Assert.True(Dist(expected, actual) <= tolerance, $"({actual.x}, {actual.y}) is not within {tolerance} of ({expected.x}, {expected.y})");
    }

    static void AssertAdjusted(TraversePoint[] points, Coordinate[] truth, double[] distanceErrors, int offset = 0)
    {
        // The tolerance is the sum of the absolute length errors, 0.075 m for LoopErrors.
        // Error-free routes pass a single 1e-6, so their stations must match almost exactly.
        double tolerance = distanceErrors.Sum(Math.Abs);
        for (int i = 0; i < truth.Length; i++)
            Near(truth[i], points[i + offset].actualCor, tolerance);
    }

    static readonly double[] LoopErrors = { 0.02, -0.01, 0.015, -0.02, 0.01 };
    /// <summary>
    /// A whole metre added to the first leg only, a length blunder that the linear checks must
    /// reject.
    /// </summary>
    static readonly double[] MistypedLoop = { 1, 0, 0, 0, 0 };

    [Fact]
    public void Branch_RunsCoordinatesOutFromTheKnownEdge()
    {
        TraversePoint[] points = Known(Measure(Route, 0, new double[6]), Route, 0, 1);
        double[] results = new TraverseCalculation(TraverseRouteType.Branch, points).calculate();

        // For Branch, results[0] is the length of legs 1 to 4 only. The leg between the two known
        // stations is not counted.
        Assert.Equal(Enumerable.Range(1, 4).Sum(i => Dist(Route[i], Route[i + 1])), results[0], 6);
        AssertAdjusted(points, Route, new[] { 1e-6 });
    }

    [Fact]
    public void Close1_SpreadsTheMisclosuresOverTheLoop()
    {
        TraversePoint[] points = Close1(8 * Second, LoopErrors);
        double[] results = new TraverseCalculation(TraverseRouteType.Close1, points).calculate();

        Coordinate f = Misclosure(Loop, LoopErrors, 0, 5);
        // Five loop angles each read 8″ large, so the angular misclosure is 5 × 8″ = 40″.
        Assert.Equal(5 * 8 * Second, results[0], 10);
        Assert.Equal(points.Sum(p => p.distance), results[1], 6);
        Assert.Equal(f.x, results[2], 6);
        Assert.Equal(f.y, results[3], 6);
        // K is the total length divided by √(fx² + fy²), the linear misclosure, which gives the
        // relative precision as 1 : K.
        Assert.Equal(results[1] / Dist(new Coordinate(0, 0), f), results[5], 3);
        AssertAdjusted(points, Loop, LoopErrors);
    }

    [Fact]
    public void Close2_ChecksTheLoopBehindTheOrientingEdge()
    {
        TraversePoint[] points = Close2(8 * Second, LoopErrors);
        double[] results = new TraverseCalculation(TraverseRouteType.Close2, points).calculate();

        Coordinate f = Misclosure(Loop, LoopErrors, 0, 5);
        // Only the five loop angles count toward the misclosure; the angle at the outside edge is
        // exact.
        Assert.Equal(5 * 8 * Second, results[0], 10);
        Assert.Equal(f.x, results[2], 6);
        Assert.Equal(f.y, results[3], 6);
        AssertAdjusted(points, Loop, LoopErrors, 1);
    }

    [Theory]
    [InlineData(1720)]
    [InlineData(1600)] // the end edge points due north, so the computed azimuth turns back past zero
    public void DoubleConnexio_WithRightAngles_ClosesOnBothKnownEdges(double endY)
    {
        Coordinate[] route = Route.Take(5).Append(new Coordinate(1290, endY)).ToArray();
        // Legs 0 and 4 join the known stations and leg 5 is never read, so only legs 1 to 3 carry
        // length errors.
        double[] errors = { 0, 0.02, -0.015, 0.01, 0, 0 };
        TraversePoint[] points = Known(Measure(route, 6 * Second, errors, isLeft: false), route, 0, 1, 4, 5);
        double[] results = new TraverseCalculation(TraverseRouteType.DoubleConnexio, points, isLeft: false).calculate();

        Coordinate f = Misclosure(route, errors, 1, 4);
        // Each right angle read too large turns the route back by as much.
        Assert.Equal(-4 * 6 * Second, results[0], 10);
        // results[1] is the length of legs 1 to 3, the legs between the two known edges.
        Assert.Equal(Enumerable.Range(1, 3).Sum(i => points[i].distance), results[1], 6);
        Assert.Equal(f.x, results[2], 6);
        Assert.Equal(f.y, results[3], 6);
        AssertAdjusted(points, route, errors);
    }

    [Fact]
    public void SingleConnexio_ClosesOnTheKnownEndPoint()
    {
        // With only Route[5] closing the route, leg 4 into it also carries an error; leg 0 between
        // the orienting stations stays exact.
        double[] errors = { 0, 0.02, -0.015, 0.01, 0.005, 0 };
        TraversePoint[] points = Known(Measure(Route, 0, errors), Route, 0, 1, 5);
        double[] results = new TraverseCalculation(TraverseRouteType.SingleConnexio, points).calculate();

        Coordinate f = Misclosure(Route, errors, 1, 5);
        Assert.Equal(Enumerable.Range(1, 4).Sum(i => points[i].distance), results[0], 6);
        Assert.Equal(f.x, results[1], 6);
        Assert.Equal(f.y, results[2], 6);
        AssertAdjusted(points, Route, errors);
        // The known end station must keep its given coordinates, not merely stay within the looser
        // tolerance.
        Near(Route[5], points[5].actualCor, 1e-6);
    }

    [Fact]
    public void NoneConnexio_RotatesAndScalesOntoTheTwoKnownPoints()
    {
        TraversePoint[] points = Known(Measure(Route, 0, new double[6]), Route, 0, 5);
        foreach (TraversePoint p in points)
            p.distance *= 1.001;
        // Lengths stretched by 0.1% and a start azimuth turned by 0.01 rad must come back as scale
        // 1/1.001 in results[4] and rotation −0.01 in results[5].
        points[0].azimuth = Az(Route[0], Route[1]) + 0.01;
        double[] results = new TraverseCalculation(TraverseRouteType.NoneConnexio, points).calculate();

        // results[0] and results[2] are the azimuth and distance between the two known points.
        Assert.Equal(Az(Route[0], Route[5]), results[0], 10);
        Assert.Equal(Dist(Route[0], Route[5]), results[2], 6);
        Assert.Equal(1 / 1.001, results[4], 10);
        Assert.Equal(-0.01, results[5], 10);
        AssertAdjusted(points, Route, new[] { 1e-6 });
    }

    [Fact]
    public void IsFbInRange_RefusesAnAngleMistypedByAMinute()
    {
        var good = new TraverseCalculation(TraverseRouteType.Close1, Close1(8 * Second, LoopErrors));
        Assert.True(good.isFbInRange(good.calculate()));

        TraversePoint[] points = Close1(0, LoopErrors);
        // A single 60″ slip with no other angle error leaves a 60″ misclosure that must fail,
        // while the 40″ spread over the good loop passes.
        points[2].traverseAngle += 60 * Second;
        var mistyped = new TraverseCalculation(TraverseRouteType.Close1, points);
        Assert.False(mistyped.isFbInRange(mistyped.calculate()));
    }

    [Fact]
    public void IsTInRange_RefusesADistanceMistypedByAMetre()
    {
        var good = new TraverseCalculation(TraverseRouteType.Close1, Close1(0, LoopErrors));
        Assert.True(good.isTInRange(good.calculate()));

        var close1 = new TraverseCalculation(TraverseRouteType.Close1, Close1(0, MistypedLoop));
        Assert.False(close1.isTInRange(close1.calculate()));

        var close2 = new TraverseCalculation(TraverseRouteType.Close2, Close2(0, MistypedLoop));
        Assert.False(close2.isTInRange(close2.calculate()));

        // A metre on leg 2, between known stations 1 and 5, must trip the SingleConnexio check as
        // well.
        var single = new TraverseCalculation(TraverseRouteType.SingleConnexio,
            Known(Measure(Route, 0, new double[] { 0, 0, 1, 0, 0, 0 }), Route, 0, 1, 5));
        Assert.False(single.isTInRange(single.calculate()));
    }

    [Theory]
    [InlineData(30, 200, true, 50)]
    [InlineData(30, 200, false, 10)]
    [InlineData(10, 90, true, 280)]
    [InlineData(350, 250, true, 60)]
    public void GetAzimuth_TurnsByTheAngleIntoZeroToTwoPi(double azimuth, double angle, bool isLeft, double expectedDegrees)
    {
        // The inputs are passed as the plain numbers given, and the result is compared in radians.
        // Worked cases: 30 + 200 − 180 = 50 for a left angle, 30 − 200 + 180 = 10 for a right one,
        // 10 + 90 − 180 = −80 wraps to 280, and 350 + 250 − 180 = 420 wraps to 60.
        Assert.Equal(expectedDegrees * Math.PI / 180, TraverseCalculation.getAzimuth(azimuth, angle, isLeft), 10);
    }
}
