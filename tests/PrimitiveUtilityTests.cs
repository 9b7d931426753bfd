/*
 * Checks PrimitiveUtility against each type's own behaviour: each type maps to a PrimitiveType and
 * back, and its values pack and unpack unchanged and compare, hash and write as the value itself
 * does. Unity vectors must map onto their Unity.Mathematics twins with the same components. An
 * out-of-range PrimitiveType or a null builder must throw.
 */
using System;
using System.Reflection;
using System.Text;
using Fennelia.Debugging;
using Unity.Mathematics;
using UnityEngine;
using Xunit;

public class PrimitiveUtilityTests
{
    /// <summary>
    /// Each row pairs a value with another of the same type that differs in one place; 1L &lt;&lt;
    /// 40 needs more than the low 32 bits, and ulong.MaxValue sets all 64.
    /// </summary>
    public static TheoryData<object, object> Values => new()
    {
        { true, false }, { (byte)1, (byte)2 }, { 'a', 'b' }, { 1.5, 2.5 }, { 1.5f, 2.5f }, { -1, 2 }, { 1u, 2u },
        { 1L << 40, 2L }, { ulong.MaxValue, 2UL }, { (short)-1, (short)2 },
        { new float2(1, 2), new float2(1, 3) }, { new float3(1, 2, 3), new float3(1, 2, 4) },
        { new float4(1, 2, 3, 4), new float4(1, 2, 3, 5) }, { new int2(1, 2), new int2(1, 3) },
        { new int3(1, 2, 3), new int3(1, 2, 4) }, { new int4(1, 2, 3, 4), new int4(1, 2, 3, 5) },
        { new double2(1.5, 2), new double2(1.5, 3) },
    };

    [Theory, MemberData(nameof(Values))]
    public void EveryPrimitiveIsMappedPackedComparedHashedAndWritten(object value, object other)
    {
        // MemberData hands over objects, so Check<T> is built by reflection for the runtime type;
        // a failing assert then surfaces wrapped in a TargetInvocationException.
        typeof(PrimitiveUtilityTests).GetMethod(nameof(Check), BindingFlags.NonPublic | BindingFlags.Static)!
            .MakeGenericMethod(value.GetType()).Invoke(null, new[] { value, other });
    }

    private static void Check<T>(T value, T other) where T : struct
    {
        Assert.True(PrimitiveUtility.PrimitiveTypeFromType(typeof(T), out PrimitiveType type));
        Assert.Equal(typeof(T), PrimitiveUtility.TypeFromPrimitiveType(type));

        PackedPrimitive packed = PrimitiveUtility.Create(ref value);
        T copy                 = value;
        // Packing a separate copy makes the equality check compare two packs rather than one pack
        // with itself.
        PackedPrimitive equal  = PrimitiveUtility.Create(ref copy);
        PackedPrimitive differ = PrimitiveUtility.Create(ref other);

        Assert.Equal(value, PrimitiveUtility.Cast<T>(packed));
        Assert.Equal(value, (T)PrimitiveUtility.ToObject(packed, type));
        Assert.True(PrimitiveUtility.Equals(packed, equal, type));
        Assert.False(PrimitiveUtility.Equals(packed, differ, type));
        // The hash of a packed value must match the unpacked value's GetHashCode, for the
        // differing value too.
        Assert.Equal(value.GetHashCode(), PrimitiveUtility.GetHashCode(packed, type));
        Assert.Equal(other.GetHashCode(), PrimitiveUtility.GetHashCode(differ, type));

        var stringBuilder = new StringBuilder("x=");
        PrimitiveUtility.AppendToStringBuilder(packed, type, stringBuilder);
        // The written text must equal the value's ToString, so the stub vectors fix forms such as
        // float3(1, 2, 3).
        Assert.Equal("x=" + value, stringBuilder.ToString());
    }

    [Fact]
    public void UnityVectorsAreReadAsTheirMathTwins()
    {
        var pairs = new[] { (typeof(Vector2), typeof(float2)), (typeof(Vector3), typeof(float3)), (typeof(Vector4), typeof(float4)),
                            (typeof(Vector2Int), typeof(int2)), (typeof(Vector3Int), typeof(int3)) };
        foreach ((Type vector, Type twin) in pairs)
        {
            Assert.True(PrimitiveUtility.PrimitiveTypeFromType(vector, out PrimitiveType type));
            Assert.Equal(twin, PrimitiveUtility.TypeFromPrimitiveType(type));
        }

        var position = new Vector3(1, 2, 3);
        var cell     = new Vector3Int(4, 5, 6);
        // Packing a Vector3 and reading it as a float3 returns the same components, since the two
        // structs share their field order.
        Assert.Equal(new float3(1, 2, 3), PrimitiveUtility.Cast<float3>(PrimitiveUtility.Create(ref position)));
        Assert.Equal(new int3(4, 5, 6), PrimitiveUtility.Cast<int3>(PrimitiveUtility.Create(ref cell)));
    }

    [Fact]
    public void ErrorPaths()
    {
        Assert.False(PrimitiveUtility.IsPrimitive(typeof(string)));
        Assert.False(PrimitiveUtility.IsPrimitive(typeof(decimal)));
        Assert.True(PrimitiveUtility.IsPrimitive(typeof(Vector2Int)));

        // A value the test expects to lie outside the known types; every call that takes it must
        // throw rather than fall through.
        var unknown            = (PrimitiveType)17;
        PackedPrimitive packed = default;
        Assert.Throws<ArgumentOutOfRangeException>(() => PrimitiveUtility.TypeFromPrimitiveType(unknown));
        Assert.Throws<ArgumentOutOfRangeException>(() => PrimitiveUtility.ToObject(packed, unknown));
        Assert.Throws<ArgumentOutOfRangeException>(() => PrimitiveUtility.Equals(packed, packed, unknown));
        Assert.Throws<ArgumentOutOfRangeException>(() => PrimitiveUtility.GetHashCode(packed, unknown));
        Assert.Throws<ArgumentOutOfRangeException>(() => PrimitiveUtility.AppendToStringBuilder(packed, unknown, new StringBuilder()));
        Assert.Throws<ArgumentNullException>(() => PrimitiveUtility.AppendToStringBuilder(packed, PrimitiveType.Int, null));
    }
}
