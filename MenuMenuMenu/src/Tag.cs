/*
 * Holds one tag's ident, type, path and meta location and size.
 */
using System;

namespace Menu_Menu_Menu
{
    public struct Tag
    {
        public int Ident, PathOffset, PathLength, RawMetaOffset, MetaOffset, MetaSize;
        public string Type, Path, MetaExtractPath;
    }
}
