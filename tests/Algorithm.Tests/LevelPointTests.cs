/*
 * Checks how LevelPoint keeps its inputs. The constructors store the given reading arrays
 * themselves, not copies, while Clone makes new arrays and carries height, distance and id across.
 * The second test edits the clone's arrays and confirms the original's readings are unchanged.
 */
using Algorithm;
using Xunit;

public class LevelPointTests
{
    [Fact]
    public void Constructors_KeepWhatTheyAreGiven()
    {
        double[] back = { 1.234 }, fore = { 0.987 };
        var station = new LevelPoint(back, fore, 52.5, "BM1");
        Assert.Same(back, station.backSights);
        Assert.Same(fore, station.foreSights);
        Assert.Equal(52.5, station.height);
        Assert.Equal("BM1", station.id);

        // The constructor without back sights leaves backSights null rather than giving it an
        // empty array.
        var lastStation = new LevelPoint(48.0, fore, "BM2");
        Assert.Null(lastStation.backSights);
        Assert.Equal(48.0, lastStation.height);

        var empty = new LevelPoint(3);
        // Assert.Equal compares arrays element by element, so this passes only for a length-3
        // array of zeros.
        Assert.Equal(new double[3], empty.backSights);
        Assert.Equal(new double[3], empty.foreSights);
    }

    [Fact]
    public void Clone_OwnsItsReadings()
    {
        var station = new LevelPoint(new[] { 1.234 }, new[] { 0.987 }, 52.5, "BM1") { distance = 40 };
        LevelPoint copy = station.Clone();
        copy.backSights[0] = 9;
        copy.foreSights[0] = 9;

        Assert.Equal(1.234, station.backSights[0]);
        Assert.Equal(0.987, station.foreSights[0]);
        Assert.Equal(new[] { 52.5, 40 }, new[] { copy.height, copy.distance });
        Assert.Equal("BM1", copy.id);

        // Cloning a station whose backSights is null must not throw, and the clone's backSights
        // stays null.
        Assert.Null(new LevelPoint(new[] { 0.5 }, "TP1").Clone().backSights);
    }
}
