namespace Dark
{
    /// <summary>
    /// A Dependency is a reversed type code followed by an ident; a LoneID is an ident alone.
    /// </summary>
    public enum RefTypes
    {
        Dependency,
        LoneID
    }
}
