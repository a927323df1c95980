/*
 * Holds one tag's type, ident, path, meta offset and meta size, filled in by Tags.
 */
using System;

namespace Garlarel
{
    public struct Tag
    {
        public int Ident;
        public string Type, Path;
        public int MetaOffset, MetaSize;
    }
}
