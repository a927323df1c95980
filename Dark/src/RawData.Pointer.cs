namespace Dark
{
    /// <summary>
    /// The pointer decoding of RawData; it uses no Map, so Bunker links this file too.
    /// </summary>
    public partial class RawData
    {
        /// <summary>
        /// The top two bits of a raw pointer select the file holding the data and the low 30 bits
        /// are the offset. For example 0x80001000 means Shared at offset 0x1000. mType is always
        /// set, since all four two-bit codes are covered.
        /// </summary>
        public static void ParseSPointer(ref int Pointer, ref RawLocations mType)
        {
            // Cast to uint first so the sign bit of a negative int is kept as the 0x80000000 flag,
            // not extended.
            long locCode = (uint)Pointer & 0xC0000000;
            Pointer = (int)((uint)Pointer & 0x3FFFFFFF);
            switch (locCode)
            {
                case 0x00000000:
                    mType = RawLocations.Internal;
                    break;
                case 0x40000000:
                    mType = RawLocations.MainMenu;
                    break;
                case 0x80000000:
                    mType = RawLocations.Shared;
                    break;
                case 0xC0000000:
                    mType = RawLocations.Single_Player_Shared;
                    break;
            }
        }
    }
}
