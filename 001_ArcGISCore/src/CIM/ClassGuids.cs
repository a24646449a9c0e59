namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// Class ids of CIM classes that name them by constant in their Guid attribute. The ids of the
  /// absent native classes are not given in the code: each is a placeholder, the name-based GUID
  /// (version 3, OID namespace) of the class's full name, as PlaceholderGuid computes it.
  /// </summary>
  internal static class ClassGuids
  {
    internal const string CIMFeatureSortInfo = "4195CDE1-C5EF-3485-87EF-2D7836F2DE83";
    internal const string CIMFeatureTable = "5A6F7CEB-56B2-372F-B724-2569F6B0D7BA";
    internal const string CIMFeatureTrajectorySubLayer = "7F1470BA-AB89-3CDA-83E4-69C466C7956B";
    internal const string CIMFloorAwareTableProperties = "54B496E0-6D9D-37D9-BC83-5C6EF3391E56";
    internal const string CIMFolderConnection = "620F60AE-B9E5-3AC4-BF2C-755FCB77034F";
  }
}
