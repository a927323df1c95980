/*
 * Holds one string's offset in its language table, its decoded text and its byte length without
 * the terminator.
 */
namespace Garlarel
{
    public struct UniString
    {
        public int Offset;
        public string uString;
        public int Length;

        public UniString(int iOffset)
        {
            Offset = iOffset;
            uString = "";
            Length = 0;
        }
    }
}
