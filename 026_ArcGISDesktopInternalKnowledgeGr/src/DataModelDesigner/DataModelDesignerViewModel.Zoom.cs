using System;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner
{
  /// <summary>
  /// The designer's zoom (in percent, within the zoom slider's range) and its color coding, which the
  /// public data model view sets.
  /// </summary>
  public partial class DataModelDesignerViewModel
  {
    private int _zoomPercentage = 100;

    public int ZoomPercentage
    {
      get => _zoomPercentage;
      set => SetProperty(ref _zoomPercentage, Math.Clamp(value, MinZoomValue, MaxZoomValue), nameof(ZoomPercentage));
    }

    /// <summary>Zooms the graph to the percentage given (kept within the slider's range).</summary>
    public void SetZoomPercentage(int zoomPercentage)
    {
      ZoomPercentage = zoomPercentage;
      _graphControlCallback?.Invoke(GraphControlCommand.ZoomTo, ZoomPercentage / 100.0);
    }

    /// <summary>Zooms the graph to the entity types selected in it.</summary>
    public void ZoomToSelectedItems()
    {
      var selected = _currentConfiguration?.QueryEntityTypes(entity => entity.IsSelected && !entity.IsDeleted);
      if (selected?.Count > 0)
        _graphControlCallback?.Invoke(GraphControlCommand.ZoomTo, selected);
    }

    /// <summary>Sets the color coding of entity and relationship types and shows it in the contents.</summary>
    public void UpdateColorCodedState(bool showEntitiesColorCoded, bool showRelationshipsColorCoded)
    {
      if (_currentConfiguration == null)
        return;
      _currentConfiguration.ShowEntitiesColorCoded = showEntitiesColorCoded;
      _currentConfiguration.ShowRelationshipsColorCoded = showRelationshipsColorCoded;
      _tocViewModel?.UpdateColorState(showEntitiesColorCoded, showRelationshipsColorCoded, true);
    }
  }
}
