using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// A provenance record of a property in the load table view: the list that
  /// <see cref="ISupportProvenanceInfo.Provenances"/> holds. Members come with the load table
  /// view model that fills it.
  /// </summary>
  public partial class ProvenanceInfoModel : PropertyChangedBase
  {
  }
}
