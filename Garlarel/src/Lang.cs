/*
 * Holds one language's counts, offsets and decoded strings as read by Unicode; enum order matches
 * the order of the eight records.
 */
namespace Garlarel
{
    public struct Lang
    {
        public Language language;
        public int stringCount, tableSize, indexOffset, tableOffset;
        public long indexPointerOffset, tablePointerOffset;
        public IDSize[] IDSizes;
        public UniString[] UniStrings;
    }

    public enum Language
    {
        English,
        Japanese,
        German,
        French,
        Spanish,
        Italian,
        Korean,
        Chinese
    }
}
