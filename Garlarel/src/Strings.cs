/*
 * Holds an array of strings and an array of long offsets, with no logic.
 */
namespace Garlarel
{
    public class Strings
    {
        public string[] stringsList;
        public long[] offsetsList;
    }
}
