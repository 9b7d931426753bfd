/*
 * Measures repeated timed sections by id and publishes running statistics for each id to an
 * IDebugValueMonitor. StartTimer registers the id and returns a Handle holding its hash and start
 * time. Disposing that Handle calls EndTimer, which adds the elapsed seconds to the entry, flags
 * it, and has DrawDbg push every flagged entry to the monitor. All timing state is static and
 * shared by all callers, while the monitor comes from the most recently constructed instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Scripting;

namespace Fennelia.Debugging
{
    public class ProfilingTimers : IDisposable
    {
        #region Public interface

        public struct Handle: IDisposable
        {
            internal int? _hash;
            internal double _startTime;
            
            /// <summary>
            /// EndTimer nulls _hash, so disposing the same Handle variable again, or disposing a
            /// default Handle, does nothing.
            /// </summary>
            public void Dispose() { EndTimer(ref this); }
        }
        #endregion

        #region Injection

        private IDebugValueMonitor _debugValueMonitor;
        #endregion

        #region Constructor

        [Preserve] public ProfilingTimers(IDebugValueMonitor debugValueMonitor)
        {
            _instance           = this;
            _debugValueMonitor = debugValueMonitor;
        }
        #endregion

        #region IDisposable
        public void Dispose()
        {
            // Only the instance currently held in _instance detaches, so disposing an older
            // instance leaves a newer one publishing.
            if (ReferenceEquals(_instance, this))
                _instance = null;
        }
        #endregion
        
        #region API

        public static Handle StartTimer(string id)
        {
            // Entries are keyed by the string hash alone, so ids with equal hashes share one
            // entry, named after whichever id registered first.
            int hash = id.GetHashCode();
            FetchIndexOrCreate(hash, id);
            
            return new Handle
            {
                _hash = hash,
                _startTime = Time.realtimeSinceStartupAsDouble
            };
        }
        
        public static void EndTimer(ref Handle handle)
        {
            if (!handle._hash.HasValue) return;
                
            int hash = handle._hash.Value;
            handle._hash = null;
            
            double elapsedS    = Time.realtimeSinceStartupAsDouble - handle._startTime;

            // Re-creates the entry under a placeholder name if ClearTimers ran between StartTimer
            // and EndTimer.
            int index         = FetchIndexOrCreate(hash, "ERROR Missing ID");
            TimingData data   = _timingData[index];
            
            data.runs++;
            data.totalElapsed += elapsedS;
            data.worst        = Math.Max(data.worst, elapsedS);

            _timingData[index] = data;
            _toDraw[index]     = true;
            
            DrawDbg();
        }

        public static void ClearTimers()
        {
            _timingIdHashes.Clear();
            _timingData.Clear();
            _toDraw.Clear();

            _instance?._debugValueMonitor.ClearValues(_instance);
        }
        #endregion

        #region Globals

        private static       bool _enabled = true;
        
        /// <summary>
        /// These are parallel lists in which index i of each describes the same timer.
        /// FetchIndexOrCreate adds to all three together and ClearTimers clears all three together.
        /// </summary>
        private static List<int>      _timingIdHashes = new();
        private static List<TimingData> _timingData   = new();
        private static List<bool>     _toDraw         = new();
        #endregion

        #region Structs & Enums

        private struct TimingData
        {
            public string id;
            public int    runs;
            public double totalElapsed;
            public double worst;
        }
        #endregion
        
        #region Private

        private static void DrawDbg()
        {
            if (!_enabled) return;

            if (_instance == null)
                return;
            
            // Entries stay flagged while no instance exists, so they are published after one is
            // constructed and another timer ends.
            for (int i = 0, c = _toDraw.Count; i < c; i++)
            {
                if (!_toDraw[i]) continue;

                _toDraw[i]    = false;
                var timing  = _timingData[i];

                double timeTotal = timing.totalElapsed * 1000;
                double timeWorst = timing.worst * 1000;

                // runs is at least 1 here, because an entry is flagged only after runs++. For
                // example, 0.05 s over 4 runs gives Total 50ms and Avg 12.50ms.
                double timeAvg   = timeTotal / timing.runs;
                
                _instance._debugValueMonitor.SetValue(timing.id, $"Avg: {timeAvg:0.00}ms, Worst: {timeWorst:0.00}ms, Total: {timeTotal:0}ms, Runs: {timing.runs}", _instance);
            }
        }

        private static int FetchIndexOrCreate(int hash, string id)
        {
            int index = -1;

            for (int i = 0; i < _timingIdHashes.Count; i++)
            {
                if (_timingIdHashes[i] != hash) continue;
                
                index = i;
                break;
            }

            if (index == -1)
            {
                index = _timingIdHashes.Count;
                _timingIdHashes.Add(hash);
                _toDraw.Add(false);
                _timingData.Add(new TimingData { id = id, runs = 0, totalElapsed = 0, worst = 0});
            }

            return index;
        }
        #endregion
        
        #region more Globals

        private static ProfilingTimers _instance = null;
        #endregion
    }
}
