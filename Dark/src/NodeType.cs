namespace Dark
{
    /// <summary>
    /// The kind of a plugin field. Undefined, the default, is what a bare BaseNode (an unknown
    /// plugin element), an UnusedNode and an UndefinedNode carry.
    /// </summary>
    public enum NodeType
    {
        Undefined,
        Reflexive,
        Tag,
        ID,
        StringID,
        Option,
        Float,
        Int,
        UInt,
        Short,
        UShort,
        Byte,
        Enum,
        Bitmask,
        String,
        Unicode
    }
}
