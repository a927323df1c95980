/*
 * Pairs a 16-bit code with its display text, as the parallel arrays in Globals do by index.
 */
namespace Garlarel
{
    public struct DwordTranslation
    {
        public short Dword;
        public string Translation;

        public DwordTranslation(short Dword, string Translation)
        {
            this.Dword = Dword;
            this.Translation = Translation;
        }
    }
}
