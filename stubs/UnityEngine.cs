// Stand-in for the Unity engine: the members of UnityEngine that Fennelia.Debugging calls.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    public static class Time
    {
        private static readonly Stopwatch _sinceStartup = Stopwatch.StartNew();

        public static double realtimeSinceStartupAsDouble => _sinceStartup.Elapsed.TotalSeconds;
    }

    public static class Debug
    {
        // Unity's console shows the message; here it goes to standard output.
        public static void Log(object message) { Console.WriteLine(message); }
    }

    /// <summary>
    /// These print only their type name. Unity's vectors print their components.
    /// </summary>
    public struct Vector2    { public float x, y;       public Vector2(float x, float y)             { this.x = x; this.y = y; } }
    public struct Vector3    { public float x, y, z;    public Vector3(float x, float y, float z)    { this.x = x; this.y = y; this.z = z; } }
    public struct Vector4    { public float x, y, z, w; public Vector4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; } }
    public struct Vector2Int { public int x, y;         public Vector2Int(int x, int y)              { this.x = x; this.y = y; } }
    public struct Vector3Int { public int x, y, z;      public Vector3Int(int x, int y, int z)       { this.x = x; this.y = y; this.z = z; } }
}

namespace UnityEngine.Scripting
{
    // Keeps a member from being stripped by Unity's linker; nothing strips here.
    public class PreserveAttribute : Attribute { }
}

namespace Unity.Collections.LowLevel.Unsafe
{
    public static class UnsafeUtility
    {
        public static ref U As<T, U>(ref T from) { return ref System.Runtime.CompilerServices.Unsafe.As<T, U>(ref from); }
    }
}
