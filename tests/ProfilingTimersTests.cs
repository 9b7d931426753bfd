/*
 * Checks how ProfilingTimers publishes into a monitor: one line per timer id, giving the average,
 * worst, total and run count. xUnit builds a new instance for each test, and the constructor
 * clears the static timers left by earlier tests.
 */
using System.Text.RegularExpressions;
using System.Threading;
using Fennelia.Debugging;
using Xunit;
using static DebugValueMonitorTests;

public class ProfilingTimersTests
{
    private readonly DebugValueMonitor _monitor = new();
    private readonly ProfilingTimers   _timers;

    public ProfilingTimersTests()
    {
        _timers = new ProfilingTimers(_monitor);
        ProfilingTimers.ClearTimers();
    }

    [Fact]
    public void TimingsArePublishedUnderTheirId()
    {
        using (ProfilingTimers.StartTimer("work"))
            Thread.Sleep(20);
        var handle = ProfilingTimers.StartTimer("work");
        ProfilingTimers.EndTimer(ref handle);
        // Ending the same handle twice still counts as one run, so Runs is 2.
        ProfilingTimers.EndTimer(ref handle);

        string shown = Shown(() => _monitor.Refresh());
        Match match  = Regex.Match(shown, @"^work: Avg: (\d+\.\d\d)ms, Worst: (\d+\.\d\d)ms, Total: (\d+)ms, Runs: 2\n$");
        Assert.True(match.Success, shown);
        Assert.InRange(double.Parse(match.Groups[2].Value), 20, 1000);
        // The 20 ms run dominates, so the average is about half the worst: a worst of 20.40 and a
        // short run of 0.02 give 10.21, under the bound of 11.20.
        Assert.InRange(double.Parse(match.Groups[1].Value), 10, 0.5 * double.Parse(match.Groups[2].Value) + 1);
    }

    [Fact]
    public void ClearTimersRemovesOnlyTheTimersValues()
    {
        _monitor.SetValue("other", 1);
        using (ProfilingTimers.StartTimer("work")) { }
        ProfilingTimers.ClearTimers();
        Assert.Equal("other: 1\n", Shown(() => _monitor.Refresh()));

        using (ProfilingTimers.StartTimer("work")) { }
        Assert.EndsWith(", Runs: 1\n", Shown(() => _monitor.Refresh()));
    }

    [Fact]
    public void DisposedTimersPublishNoMore()
    {
        _timers.Dispose();
        using (ProfilingTimers.StartTimer("work")) { }
        // Empty output means Refresh logged nothing, so the finished timer changed no value.
        Assert.Equal("", Shown(() => _monitor.Refresh()));
    }
}
