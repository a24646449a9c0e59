using System.Linq;


namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  /// <summary>
  /// Direction to sync display columns.
  /// </summary>
  public enum DisplayColumnUpdateDirection
  {
    #region Values
    /// <summary>
    /// Update from CIMMapKnoledgeGraphLayer.DetailsPanelOptionsConfigurationString property
    /// </summary>
    FromConfiguration,

    /// <summary>
    /// Update the CIMMapKnoledgeGraphLayer.DetailsPanelOptionsConfigurationString property
    /// </summary>
    ToConfiguration
    #endregion
  }
}
