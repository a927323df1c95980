using System;

namespace Garlarel
{
    /// <summary>
    /// The one open map: its path and the parts read from it. Header, Index and Tags each read what
    /// the one before them found, so they are set in that order.
    /// </summary>
    public static class Map
    {
        public static string path;
        public static Header header;
        public static Index index;
        public static Tags tags;

        /// <summary>
        /// Four-character tag names are stored back to front; this turns them into reading order.
        /// </summary>
        public static string Reverse(string s)
        {
            char[] c = s.ToCharArray();
            Array.Reverse(c);
            return new string(c);
        }

        /// <summary>
        /// A raw offset lies in this map when its top two bits are 00; the other codes point into
        /// the shared maps.
        /// </summary>
        public static bool IsInternal(int offset)
        {
            return ((uint)offset & 0xC0000000) == 0;
        }
    }
}
