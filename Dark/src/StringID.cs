namespace Dark
{
    /// <summary>
    /// A string reference found in a tag's meta: Offset is relative to the meta, Index is the
    /// position of Name in map.strings.
    /// </summary>
    public struct StringID
    {
        public string Description;
        public long Offset;
        public string Name;
        public int Index;
    }
}
