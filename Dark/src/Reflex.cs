namespace Dark
{
    /// <summary>
    /// A struct (reflexive) found in a tag's meta: Offset is relative to the meta, Translation is
    /// the file offset of its first chunk.
    /// </summary>
    public struct Reflex
    {
        public string Description;
        public long Offset;
        public int Translation;
        public int ChunkCount;
    }
}
