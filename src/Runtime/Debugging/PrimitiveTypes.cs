/*
 * Tags each kind of value a PackedPrimitive can hold, numbered 0 to 16; the vector kinds come
 * after the scalar CLR primitives.
 */
namespace Fennelia.Debugging
{
    internal enum PrimitiveType : int
    {
        Bool   = 0,
        Byte   = 1,
        Char   = 2,
        Double = 3,
        Float  = 4,
        Int    = 5,
        UInt   = 6,
        Long   = 7,
        ULong  = 8,
        Short  = 9,
        
        //Pseudo primitives
        Float2  = 10,
        Float3  = 11,
        Float4  = 12,
        Int2    = 13,
        Int3    = 14,
        Int4    = 15,
        Double2 = 16,
    }
}
