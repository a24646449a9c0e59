namespace ArcGIS.Core.Internal.CIM
{
  /// <summary>
  /// The CIM's contract of a presentation page item, which the presentation factory names by an
  /// alias; no file reads a member of it. Declared beside the presentations, its only user.
  /// </summary>
  public interface ICIMPresentationPageItem
  {
  }
}
