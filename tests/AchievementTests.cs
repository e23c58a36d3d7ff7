using System.Collections.Generic;
using Xunit;

/// <summary>
/// Achievement's own rules: progress is clamped, and the sort puts the unfinished first, by percent
/// and then id, ahead of the finished.
/// </summary>
public class AchievementTests
{
    private static Achievement Make(string id)
    {
        return new Achievement(AchievementType.Collector, id, new AchievementDefinition { increments = 10 });
    }

    [Fact]
    public void ProgressIsClampedAndTheSortPutsTheUnfinishedFirst()
    {
        var finished = Make("a");
        var none = Make("b");
        var thirtyB = Make("d");
        var thirtyA = Make("c");
        Assert.True(finished.IncrementProgress(AccountType.Local, 25, false));
        Assert.False(finished.IncrementProgress(AccountType.Local, -5, false));
        none.IncrementProgress(AccountType.Local, -5, false);
        thirtyB.IncrementProgress(AccountType.Local, 3, false);
        thirtyA.IncrementProgress(AccountType.Local, 3, false);

        Assert.Equal(100.0, finished.PercentCompleted);
        Assert.Equal(0.0, none.PercentCompleted);
        var sorted = new List<Achievement> { finished, none, thirtyB, thirtyA };
        sorted.Sort(Achievement.Compare);
        Assert.Equal(new[] { thirtyA, thirtyB, none, finished }, sorted);
    }
}
