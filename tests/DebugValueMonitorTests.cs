/*
 * Checks that the monitor logs only after a value changed or when forced, and that values can be
 * removed by path or by owner; Shown captures the log by redirecting Console, where the Debug.Log
 * stub writes.
 */
using System;
using System.IO;
using Fennelia.Debugging;
using Unity.Mathematics;
using UnityEngine;
using Xunit;

// ProfilingTimers keeps its timers in static fields and Debug.Log writes to the one standard output.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class DebugValueMonitorTests
{
    // What Debug.Log wrote while the action ran.
    internal static string Shown(Action action)
    {
        TextWriter standardOutput = Console.Out;
        var        written        = new StringWriter();
        Console.SetOut(written);
        // The finally block restores standard output even when the action throws.
        try { action(); }
        finally { Console.SetOut(standardOutput); }
        return written.ToString();
    }

    [Fact]
    public void RefreshShowsTheValuesWhenAnyChanged()
    {
        var monitor = new DebugValueMonitor();
        void SetAll(int frame)
        {
            monitor.SetValue("frame", frame);
            monitor.SetValue("position", new float3(1, 2.5f, 3));
            monitor.SetValue("velocity", new Vector3(4, 5, 6));
            monitor.SetValue("name", "player");
            monitor.SetValue("speed", (object)2.5, typeof(double));
        }

        SetAll(1);
        // Lines follow insertion order; the last newline comes from Console.WriteLine, and the
        // Vector3 shows as a float3.
        string all = "frame: 1\nposition: float3(1, 2.5, 3)\nvelocity: float3(4, 5, 6)\nname: player\nspeed: 2.5\n";
        Assert.Equal(all, Shown(() => monitor.Refresh()));

        SetAll(1);
        // Setting equal values again, with the double boxed afresh, logs nothing.
        Assert.Equal("", Shown(() => monitor.Refresh()));
        Assert.Equal(all, Shown(() => monitor.Refresh(true)));

        SetAll(2);
        Assert.Equal(all.Replace("frame: 1", "frame: 2"), Shown(() => monitor.Refresh()));
    }

    [Fact]
    public void ClearValueAndClearValuesRemoveWhatTheyName()
    {
        var monitor = new DebugValueMonitor();
        var owner   = new object();
        monitor.SetValue("a", 1, owner);
        monitor.SetValue("b", "two", owner);
        monitor.SetValue("c", 3);
        monitor.SetValue("d", 4);
        monitor.Refresh();

        monitor.ClearValue("d");
        // Removes a and b, a packed value and an object value alike, leaving only c.
        monitor.ClearValues(owner);
        Assert.Equal("c: 3\n", Shown(() => monitor.Refresh()));
    }
}
