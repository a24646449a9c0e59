namespace ServiceContracts
{
    /// <summary>
    /// The kinds of the engine's image links, which an image link crosses as a plain int. No file
    /// gives the engine's numbers, so the kinds are numbered in the order of their names.
    /// </summary>
    internal enum ImageLinkType
    {
        Unknown
    }
}
