using System;
using Algorithm;

// A closed rectangular loop, 200 m east by 150 m north (x north, y east, metres), walked with the
// interior on the left. Station A is known, with the azimuth of its leg to B; each station holds
// its measured left angle and the length of the leg leaving it.
static double Dms(int d, int m, double s) => MathTools.Deg2Rad(d + m / 60.0 + s / 3600);

TraversePoint[] points =
{
    new TraversePoint { actualCor = new Coordinate(1000, 1000), azimuth = Dms(90, 0, 0), traverseAngle = Dms(90, 0, 5), distance = 200.012 },
    new TraversePoint { traverseAngle = Dms(89, 59, 58), distance = 149.994 },
    new TraversePoint { traverseAngle = Dms(90, 0, 10), distance = 199.990 },
    new TraversePoint { traverseAngle = Dms(90, 0, 3), distance = 150.008 },
};

var traverse = new TraverseCalculation(TraverseRouteType.Close1, points);
double[] results = traverse.calculate();

Console.WriteLine($"fB = {results[0] * 180 / Math.PI * 3600:F1}\"  total length = {results[1]:F3} m");
Console.WriteLine($"fx = {results[2]:F4} m  fy = {results[3]:F4} m  f = {results[4]:F4} m  K = {results[5]:F0}");
for (int i = 0; i < points.Length; i++)
    Console.WriteLine($"station {(char)('A' + i)}: x = {points[i].actualCor.x:F3}  y = {points[i].actualCor.y:F3}");
Console.WriteLine($"angular check passed: {traverse.isFbInRange(results)}  linear check passed: {traverse.isTInRange(results)}");
