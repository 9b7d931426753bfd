/*
 * Converts between PrimitiveType tags and CLR types, and boxes, compares, hashes and formats a
 * PackedPrimitive by reinterpreting its bytes as the tagged type. Each operation is a switch over
 * the tag that calls Cast<T>, so a packed value only has meaning together with the tag it was
 * stored under; reading it under another tag reinterprets the same bits. PrimitiveTypeFromType
 * decides which types can be packed, Create<T> packs a value, and the remaining methods read it
 * back. Every switch throws ArgumentOutOfRangeException for a tag outside the enum.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Mathematics;
using UnityEngine;

namespace Fennelia.Debugging
{
    internal static class PrimitiveUtility
    {
        #region Specification

        /// <summary>
        /// Maps each tag to the type Cast&lt;T&gt; reads for it. The Vector2, Vector3, Vector4,
        /// Vector2Int and Vector3Int types accepted by PrimitiveTypeFromType come back as their
        /// Unity.Mathematics counterparts, so a round trip that starts from Vector3 yields float3.
        /// </summary>
        public static Type TypeFromPrimitiveType(PrimitiveType primitiveType)
        {
            Type type;
            switch (primitiveType)
            {
                case PrimitiveType.Bool: type   = typeof(bool); break;
                case PrimitiveType.Byte: type   = typeof(byte); break;
                case PrimitiveType.Char: type   = typeof(char); break;
                case PrimitiveType.Double: type = typeof(double); break;
                case PrimitiveType.Float: type  = typeof(float); break;
                case PrimitiveType.Int: type    = typeof(int); break;
                case PrimitiveType.UInt: type   = typeof(uint); break;
                case PrimitiveType.Long: type   = typeof(long); break;
                case PrimitiveType.ULong: type  = typeof(ulong); break;
                case PrimitiveType.Short: type  = typeof(short); break;

                case PrimitiveType.Float2: type  = typeof(float2); break;
                case PrimitiveType.Float3: type  = typeof(float3); break;
                case PrimitiveType.Float4: type  = typeof(float4); break;
                case PrimitiveType.Int2: type    = typeof(int2); break;
                case PrimitiveType.Int3: type    = typeof(int3); break;
                case PrimitiveType.Int4: type    = typeof(int4); break;
                case PrimitiveType.Double2: type = typeof(double2); break;

                // Reached for any value outside the declared tags, including the int.MaxValue
                // sentinel that PrimitiveTypeFromType leaves when it fails.
                default: throw new ArgumentOutOfRangeException(nameof(primitiveType), primitiveType, null);
            }

            return type;
        }

        /// <summary>
        /// Returns true and sets primitiveType when type can be packed. For any other type,
        /// including null, it returns false and leaves primitiveType at the int.MaxValue sentinel,
        /// which every switch in this class rejects.
        /// </summary>
        public static bool PrimitiveTypeFromType(Type type, out PrimitiveType primitiveType)
        {
            // The sentinel lies outside the declared tags 0 to 16, so the final comparison can
            // tell whether any branch matched.
            primitiveType = (PrimitiveType)int.MaxValue;

            // These are independent ifs rather than else-ifs. Each compares against a different
            // type, so at most one can match and their order does not matter.
            if (type == typeof(bool)) primitiveType   = PrimitiveType.Bool;
            if (type == typeof(byte)) primitiveType   = PrimitiveType.Byte;
            if (type == typeof(char)) primitiveType   = PrimitiveType.Char;
            if (type == typeof(double)) primitiveType = PrimitiveType.Double;
            if (type == typeof(float)) primitiveType  = PrimitiveType.Float;
            if (type == typeof(int)) primitiveType    = PrimitiveType.Int;
            if (type == typeof(uint)) primitiveType   = PrimitiveType.UInt;
            if (type == typeof(long)) primitiveType   = PrimitiveType.Long;
            if (type == typeof(ulong)) primitiveType  = PrimitiveType.ULong;
            if (type == typeof(short)) primitiveType  = PrimitiveType.Short;

            // Each Unity vector type shares a tag with the Unity.Mathematics type of the same
            // layout. For example, Vector3 and float3 are both three consecutive floats, so
            // Cast<float3> reads a packed Vector3 correctly.
            if (type == typeof(float2) || type == typeof(Vector2)) primitiveType  = PrimitiveType.Float2;
            if (type == typeof(float3) || type == typeof(Vector3)) primitiveType  = PrimitiveType.Float3;
            if (type == typeof(float4) || type == typeof(Vector4)) primitiveType  = PrimitiveType.Float4;
            if (type == typeof(int2) || type == typeof(Vector2Int)) primitiveType    = PrimitiveType.Int2;
            if (type == typeof(int3) || type == typeof(Vector3Int)) primitiveType    = PrimitiveType.Int3;
            // int4 and double2 have no Unity vector type mapped to them here.
            if (type == typeof(int4)) primitiveType     = PrimitiveType.Int4;
            if (type == typeof(double2)) primitiveType  = PrimitiveType.Double2;

            return primitiveType != (PrimitiveType)int.MaxValue;
        }

        public static bool IsPrimitive(Type type) { return PrimitiveTypeFromType(type, out _); }

        /// <summary>
        /// Boxes the packed value as the CLR type of its tag, which allocates on every call. A
        /// value packed from a Vector2 comes back as a boxed float2, not as a Vector2.
        /// </summary>
        public static object ToObject(in PackedPrimitive primitive, PrimitiveType type)
        {
            object returned;
            switch (type)
            {
                case PrimitiveType.Bool:
                    returned = Cast<bool>(primitive);
                    break;
                case PrimitiveType.Byte:
                    returned = Cast<byte>(primitive);
                    break;
                case PrimitiveType.Char:
                    returned = Cast<char>(primitive);
                    break;
                case PrimitiveType.Double:
                    returned = Cast<double>(primitive);
                    break;
                case PrimitiveType.Float:
                    returned = Cast<float>(primitive);
                    break;
                case PrimitiveType.Int:
                    returned = Cast<int>(primitive);
                    break;
                case PrimitiveType.UInt:
                    returned = Cast<uint>(primitive);
                    break;
                case PrimitiveType.Long:
                    returned = Cast<long>(primitive);
                    break;
                case PrimitiveType.ULong:
                    returned = Cast<ulong>(primitive);
                    break;
                case PrimitiveType.Short:
                    returned = Cast<short>(primitive);
                    break;

                case PrimitiveType.Float2:
                    returned = Cast<float2>(primitive);
                    break;
                case PrimitiveType.Float3:
                    returned = Cast<float3>(primitive);
                    break;
                case PrimitiveType.Float4:
                    returned = Cast<float4>(primitive);
                    break;
                case PrimitiveType.Int2:
                    returned = Cast<int2>(primitive);
                    break;
                case PrimitiveType.Int3:
                    returned = Cast<int3>(primitive);
                    break;
                case PrimitiveType.Int4:
                    returned = Cast<int4>(primitive);
                    break;
                case PrimitiveType.Double2:
                    returned = Cast<double2>(primitive);
                    break;

                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            return returned;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Compares two packed values under one shared tag by reading both as that type. Only the
        /// bytes of that type take part, so bytes past its size never affect the result, and both
        /// values must have been packed under this tag.
        /// </summary>
        public static bool Equals(in PackedPrimitive lhs, in PackedPrimitive rhs, PrimitiveType type)
        {
            bool equal;
            switch (type)
            {
                case PrimitiveType.Bool:
                    equal = Cast<bool>(lhs) == Cast<bool>(rhs);
                    break;
                case PrimitiveType.Byte:
                    equal = Cast<byte>(lhs) == Cast<byte>(rhs);
                    break;
                case PrimitiveType.Char:
                    equal = Cast<char>(lhs) == Cast<char>(rhs);
                    break;
                case PrimitiveType.Double:
                    // Equals is used instead of == for float and double so that two NaN values
                    // compare equal, as a lookup keyed on this comparison needs.
                    equal = Cast<double>(lhs).Equals(Cast<double>(rhs));
                    break;
                case PrimitiveType.Float:
                    equal = Cast<float>(lhs).Equals(Cast<float>(rhs));
                    break;
                case PrimitiveType.Int:
                    equal = Cast<int>(lhs) == Cast<int>(rhs);
                    break;
                case PrimitiveType.UInt:
                    equal = Cast<uint>(lhs) == Cast<uint>(rhs);
                    break;
                case PrimitiveType.Long:
                    equal = Cast<long>(lhs) == Cast<long>(rhs);
                    break;
                case PrimitiveType.ULong:
                    equal = Cast<ulong>(lhs) == Cast<ulong>(rhs);
                    break;
                case PrimitiveType.Short:
                    equal = Cast<short>(lhs) == Cast<short>(rhs);
                    break;

                case PrimitiveType.Float2:
                    equal = Cast<float2>(lhs).Equals(Cast<float2>(rhs));
                    break;
                case PrimitiveType.Float3:
                    equal = Cast<float3>(lhs).Equals(Cast<float3>(rhs));
                    break;
                case PrimitiveType.Float4:
                    equal = Cast<float4>(lhs).Equals(Cast<float4>(rhs));
                    break;
                case PrimitiveType.Int2:
                    equal = Cast<int2>(lhs).Equals(Cast<int2>(rhs));
                    break;
                case PrimitiveType.Int3:
                    equal = Cast<int3>(lhs).Equals(Cast<int3>(rhs));
                    break;
                case PrimitiveType.Int4:
                    equal = Cast<int4>(lhs).Equals(Cast<int4>(rhs));
                    break;
                case PrimitiveType.Double2:
                    equal = Cast<double2>(lhs).Equals(Cast<double2>(rhs));
                    break;
                
                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            return equal;
        }

        /// <summary>
        /// Hashes the value read under the tag with that type's own GetHashCode, so it pairs with
        /// Equals for the same tag. The tag itself is not mixed in, so identical bits stored under
        /// different tags can hash alike.
        /// </summary>
        public static int GetHashCode(in PackedPrimitive primitive, PrimitiveType type)
        {
            int hash;
            switch (type)
            {
                case PrimitiveType.Bool:
                    hash = Cast<bool>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Byte:
                    hash = Cast<byte>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Char:
                    hash = Cast<char>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Double:
                    hash = Cast<double>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Float:
                    hash = Cast<float>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Int:
                    hash = Cast<int>(primitive).GetHashCode();
                    break;
                case PrimitiveType.UInt:
                    hash = Cast<uint>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Long:
                    hash = Cast<long>(primitive).GetHashCode();
                    break;
                case PrimitiveType.ULong:
                    hash = Cast<ulong>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Short:
                    hash = Cast<short>(primitive).GetHashCode();
                    break;

                case PrimitiveType.Float2:
                    hash = Cast<float2>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Float3:
                    hash = Cast<float3>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Float4:
                    hash = Cast<float4>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Int2:
                    hash = Cast<int2>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Int3:
                    hash = Cast<int3>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Int4:
                    hash = Cast<int4>(primitive).GetHashCode();
                    break;
                case PrimitiveType.Double2:
                    hash = Cast<double2>(primitive).GetHashCode();
                    break;

                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }

            return hash;
        }

        /// <summary>
        /// Appends the value's text without boxing it through ToObject for the scalar cases.
        /// </summary>
        public static void AppendToStringBuilder(in PackedPrimitive primitive, PrimitiveType type, StringBuilder stringBuilder)
        {
            // Checked before the switch, so a null builder throws ArgumentNullException even when
            // the tag is also invalid.
            if (stringBuilder == null)
                throw new ArgumentNullException(nameof(stringBuilder));

            switch (type)
            {
                // Scalar cases use StringBuilder's typed Append overloads, which format with the
                // current culture; for example, 1.5 can come out as 1,5. A bool appends True or
                // False.
                case PrimitiveType.Bool: stringBuilder.Append(Cast<bool>(primitive)); break;
                case PrimitiveType.Char: stringBuilder.Append(Cast<char>(primitive)); break;
                case PrimitiveType.Byte: stringBuilder.Append(Cast<byte>(primitive)); break;
                case PrimitiveType.Double: stringBuilder.Append(Cast<double>(primitive)); break;
                case PrimitiveType.Float: stringBuilder.Append(Cast<float>(primitive)); break;
                case PrimitiveType.Int: stringBuilder.Append(Cast<int>(primitive)); break;
                case PrimitiveType.UInt: stringBuilder.Append(Cast<uint>(primitive)); break;
                case PrimitiveType.Long: stringBuilder.Append(Cast<long>(primitive)); break;
                case PrimitiveType.ULong: stringBuilder.Append(Cast<ulong>(primitive)); break;
                case PrimitiveType.Short: stringBuilder.Append(Cast<short>(primitive)); break;
                
                // StringBuilder has no typed overload for these structs, so Append(object) boxes
                // them and uses their ToString.
                case PrimitiveType.Float2: stringBuilder.Append(Cast<float2>(primitive)); break;
                case PrimitiveType.Float3: stringBuilder.Append(Cast<float3>(primitive)); break;
                case PrimitiveType.Float4: stringBuilder.Append(Cast<float4>(primitive)); break;
                case PrimitiveType.Int2: stringBuilder.Append(Cast<int2>(primitive)); break;
                case PrimitiveType.Int3: stringBuilder.Append(Cast<int3>(primitive)); break;
                case PrimitiveType.Int4: stringBuilder.Append(Cast<int4>(primitive)); break;
                case PrimitiveType.Double2: stringBuilder.Append(Cast<double2>(primitive)); break;
                
                default: throw new ArgumentOutOfRangeException(nameof(type), type, null);
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Reinterprets the leading bytes of the 16-byte struct as T without any conversion.
        /// primitive arrives as a readonly in reference, so it is copied to a local because
        /// UnsafeUtility.As needs a writable ref. T can be at most 16 bytes; float4 and double2 are
        /// the largest tagged types.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static T Cast<T>(in PackedPrimitive primitive) where T: struct { PackedPrimitive copy = primitive; return UnsafeUtility.As<PackedPrimitive, T>(ref copy); }

        /// <summary>
        /// Reinterprets from as a PackedPrimitive without conversion, so the value occupies the
        /// leading bytes, for example 4 for an int. Cast with the same type reads back exactly
        /// those bytes, so a value must be packed and read using the type of a single tag.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static PackedPrimitive Create<T>(ref T from) { return UnsafeUtility.As<T, PackedPrimitive>(ref from); }
        #endregion
    }
}
