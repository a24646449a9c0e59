namespace ArcGIS.Desktop.Internal.Catalog
{
    /// <summary>
    /// Each member carries an explicit value, so renumbering or inserting between existing members
    /// changes what any stored or exchanged number means. UNKNOWN is 0, which is also what an
    /// uninitialized field or failed numeric cast holds. GROUPS (4) searches for groups while GROUP
    /// (5) searches a group's items, despite the near-identical names.
    /// </summary>
    internal enum OnlineSearchContext
    {
        /// <summary>
        /// Value that corresponds to an unknown search Context
        /// </summary>
        UNKNOWN = 0,

        /// <summary>
        /// Value that corresponds to a groups search for All Groups
        /// </summary>
        FORGROUPSALL = 1,

        /// <summary>
        /// Value that corresponds to a groups search for Organization Groups
        /// </summary>
        FORGROUPSORG = 2,

        /// <summary>
        /// Value that corresponds to a groups search for My Groups
        /// </summary>
        FORGROUPSMY = 3,

        /// <summary>
        /// Value that corresponds to a groups search for a group.
        /// </summary>
        GROUPS = 4,

        /// <summary>
        /// Value that corresponds to a items search for a group.
        /// </summary>
        GROUP = 5,

        /// <summary>
        /// Value that corresponds to a items search for item
        /// types or servers.
        /// </summary>
        ITEMS = 6,

        /// <summary>
        /// Value that corresponds to a content search for My Content
        /// </summary>
        MYCONTENT = 7,

        /// <summary>
        /// Value that corresponds to a content search for Organization Content
        /// </summary>
        CONTENT = 8,

        /// <summary>
        /// Value that corresponds to a content search for Living Atlas content
        /// </summary>
        LIVINGATLAS = 9,

        /// <summary>
        /// The names the catalog's portal places search by: the same contexts, and the user's own
        /// groups (Starred).
        /// </summary>
        Groups = GROUP,
        LivingAtlas = LIVINGATLAS,
        MyGroups = FORGROUPSMY,
        UserContent = MYCONTENT,
        OrganizationOnlyItems = CONTENT,
        OrganizationOnlyGroups = FORGROUPSORG,
        Starred = 10,
    }
}
