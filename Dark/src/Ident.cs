namespace Dark
{
    /// <summary>
    /// A tag reference found in a tag's meta. Offset is relative to the meta and points at the
    /// type code of a Dependency and at the ident of a LoneID.
    /// </summary>
    public struct Ident
    {
        public string Description;
        public long Offset;
        public string Type;
        public string Path;
        public int ID;
        public RefTypes RefType;
    }
}
