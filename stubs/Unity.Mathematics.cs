// Stand-in for the Unity engine's Unity.Mathematics: the vector types and members that Fennelia.Debugging calls.
using System;

namespace Unity.Mathematics
{
    /// <summary>
    /// Unlike Unity.Mathematics, where these vectors implement IEquatable and override
    /// Equals(object), these structs only add an Equals for their own type, so comparisons through
    /// object fall back to the field-by-field ValueType.Equals; operators and math members are
    /// absent.
    /// </summary>
    public struct float2
    {
        public float x, y;
        public float2(float x, float y) { this.x = x; this.y = y; }
        public bool Equals(float2 other) { return x.Equals(other.x) && y.Equals(other.y); }
        public override int GetHashCode() { return HashCode.Combine(x, y); }
        public override string ToString() { return $"float2({x}, {y})"; }
    }

    public struct float3
    {
        public float x, y, z;
        public float3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public bool Equals(float3 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z); }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return $"float3({x}, {y}, {z})"; }
    }

    public struct float4
    {
        public float x, y, z, w;
        public float4(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public bool Equals(float4 other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
        public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
        public override string ToString() { return $"float4({x}, {y}, {z}, {w})"; }
    }

    public struct int2
    {
        public int x, y;
        public int2(int x, int y) { this.x = x; this.y = y; }
        public bool Equals(int2 other) { return x == other.x && y == other.y; }
        public override int GetHashCode() { return HashCode.Combine(x, y); }
        public override string ToString() { return $"int2({x}, {y})"; }
    }

    public struct int3
    {
        public int x, y, z;
        public int3(int x, int y, int z) { this.x = x; this.y = y; this.z = z; }
        public bool Equals(int3 other) { return x == other.x && y == other.y && z == other.z; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z); }
        public override string ToString() { return $"int3({x}, {y}, {z})"; }
    }

    public struct int4
    {
        public int x, y, z, w;
        public int4(int x, int y, int z, int w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public bool Equals(int4 other) { return x == other.x && y == other.y && z == other.z && w == other.w; }
        public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }
        public override string ToString() { return $"int4({x}, {y}, {z}, {w})"; }
    }

    public struct double2
    {
        public double x, y;
        public double2(double x, double y) { this.x = x; this.y = y; }
        public bool Equals(double2 other) { return x.Equals(other.x) && y.Equals(other.y); }
        public override int GetHashCode() { return HashCode.Combine(x, y); }
        public override string ToString() { return $"double2({x}, {y})"; }
    }
}
