using System.Runtime.InteropServices;

namespace Fennelia.Debugging
{
    // we always use this instead of object, because it is by far cheaper to store in various structs
    [StructLayout(LayoutKind.Explicit)]
    internal readonly struct PackedPrimitive
    {
        //The only purpose of this is to hold the space that Vector4's occupy, because they are the biggest structs
        [FieldOffset(0)] private readonly ulong _backing0;
        /// <summary>
        /// Every PrimitiveType must fit these 16 bytes; float4, int4 and double2 fill them exactly.
        /// </summary>
        [FieldOffset(8)] private readonly ulong _backing1;
    }
}
