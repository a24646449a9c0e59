using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A unit that the load table offers in its Units list; no file fills the list or reads a
  /// unit's members yet.
  /// </summary>
  public class UnitInfoModel : PropertyChangedBase
  {
  }
}
