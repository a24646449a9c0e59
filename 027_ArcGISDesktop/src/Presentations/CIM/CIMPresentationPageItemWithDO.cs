namespace ArcGIS.Core.CIM
{
  /// <summary>
  /// A presentation page item carried with its data object, which the presentation factory names
  /// by an alias; no file reads a member of it. Declared beside the presentations, its only user.
  /// </summary>
  public class CIMPresentationPageItemWithDO : CIMObject, ArcGIS.Core.Internal.CIM.ICIMPresentationPageItem
  {
  }
}
