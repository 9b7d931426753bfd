// The part of a game that uses Fennelia.Debugging: its container creates the monitor and the timers,
// and each frame of its loop times a section, sets a few values and refreshes the monitor.
using System;
using Fennelia.Debugging;
using Unity.Mathematics;

// The constructor takes the monitor the timers publish into.
var monitor = new DebugValueMonitor();
var timers  = new ProfilingTimers(monitor);
var random  = new System.Random(1);

for (int frame = 1; frame <= 3; frame++)
{
    // Frames 1 to 3 sort 200,000, 400,000 and 600,000 values, so the timed section runs longer
    // each frame.
    var enemies = new double[200_000 * frame];
    using (ProfilingTimers.StartTimer("Frame/SortEnemies"))
    {
        for (int i = 0; i < enemies.Length; i++) enemies[i] = random.NextDouble();
        Array.Sort(enemies);
    }

    monitor.SetValue("Frame/Number", frame);
    monitor.SetValue("Player/Position", new float3(frame, 0, 2 * frame));
    monitor.Refresh();
}

ProfilingTimers.ClearTimers();
// Forced, so every remaining value is logged even if nothing changed since the last refresh.
monitor.Refresh(true);
timers.Dispose();
