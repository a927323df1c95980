/*
 * Keeps the first 16-bit value of a string index entry, widened to int.
 */
namespace Garlarel
{
    public struct IDSize
    {
        public int ID;

        public IDSize(int iID, short unk)
        {
            ID = iID;
        }
    }
}
