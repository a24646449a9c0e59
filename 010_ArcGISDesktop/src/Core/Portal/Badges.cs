namespace ArcGIS.Desktop.Core.Portal
{
    /// <summary>
    /// Apart from Solution, values are single bits (powers of two); 8 is not assigned.
    /// </summary>
    internal enum Badges
    {
        None = 0, 
        AuthoritativeOrg = 1,
        AuthoritativePublic = 2,
        Solution = 3, //Not a power of 2: the Solution badge is a special case because not all solutions are badged.
        Deprecated = 4,
        PublicDataCollection = 16, //Hide from UI
        Retired = 32,
        LivingAtlas = 64,
        OpenData = 128,
        Premium = 256,
        Subscriber = 512,
        Marketplace = 1024,
        Collaboration = 2048,
        RequestUnlock = 4096,
        // The names the portal's search results give these badges.
        Certified = AuthoritativeOrg,
        Official = AuthoritativePublic,
        Archived = Deprecated,
        Public = PublicDataCollection,
        Shared = Collaboration
    }
}
