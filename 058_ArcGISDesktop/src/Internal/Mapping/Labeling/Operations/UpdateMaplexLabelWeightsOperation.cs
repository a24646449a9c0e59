/*
 * Undoable operation that applies Maplex label weight edits to one map. The constructor flattens
 * the edits into five parallel arrays: one feature-weight entry per label class, one
 * boundary-weight entry per polygon label class and one feature-weight entry per graphic layer.
 * DoAsync and RedoAsync send the new values through UpdateLabelClassPropertiesAsync, and UndoAsync
 * sends the initial values. Failures are written to the trace and swallowed.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Mapping;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Operations
{
  internal class UpdateMaplexLabelWeightsOperation : LabelingOperation
  {
    #region Fields

    /// <summary>
    /// Parallel arrays of equal length: index i names a layer, a class and a property, along with
    /// the new and the initial value for that property.
    /// </summary>
    private string[] _layerPaths;
    private string[] _classNames;
    private LabelClassProperty[] _properties;
    private object[] _doValues;
    private object[] _undoValues;

    #endregion Fields

    #region Constructors

    internal UpdateMaplexLabelWeightsOperation(Map map, IEnumerable<MaplexLabelClassWeightItem> LabelClassList, IEnumerable<MaplexGraphicLayerWeightItem> GraphicLayerList) : base(map)
    {
      // Without an active map view the arrays stay null.
      if (ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal == null || ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal.Map == null)
        return;

      _operationName = string.Format(OperationsRes.LabelingWeights);

      // LabelClassList is enumerated by this count, by Count() and by two loops. It must yield the
      // same items each time, or the indexes no longer fit the array size.
      int polyCount = 0;
      foreach (MaplexLabelClassWeightItem p in LabelClassList)
        if (p.IsPolygon)
          polyCount++;

      // For example, 3 label classes, 1 of them polygon, and 2 graphic layers give 3 + 1 + 2 = 6
      // entries. Indexes 0 to 2 hold feature weights, 3 holds the boundary weight and 4 to 5 hold
      // the graphic layers.
      int lenP = LabelClassList.Count() + polyCount + GraphicLayerList.Count();

      // With no items at all, the arrays stay null.
      if (lenP == 0)
        return;

      _layerPaths = new string[lenP];
      _classNames = new string[lenP];
      _properties = new LabelClassProperty[lenP];
      _doValues = new object[lenP];
      _undoValues = new object[lenP];

      int n = 0;
      foreach (MaplexLabelClassWeightItem p in LabelClassList)
      {
        _layerPaths[n] = p.LayerPath;
        _classNames[n] = p.LabelClass.Name;
        _properties[n] = LabelClassProperty.MaplexFeatureWeight;
        _undoValues[n] = p.InitialFeatureWeight;
        _doValues[n] = p.FeatureWeight;
        n++;
      }


      // Boundary weights go after all feature weights, one per polygon class, matching polyCount.
      foreach (MaplexLabelClassWeightItem p in LabelClassList)
      {
        if (p.IsPolygon)
        {
          _layerPaths[n] = p.LayerPath;
          _classNames[n] = p.LabelClass.Name;
          _properties[n] = LabelClassProperty.MaplexPolygonBoundaryWeight;
          _undoValues[n] = p.InitialPolygonBoundaryWeight;
          _doValues[n] = p.PolygonBoundaryWeight;
          n++;
        }
      }

      foreach (MaplexGraphicLayerWeightItem p in GraphicLayerList)
      {
        _layerPaths[n] = p.LayerPath;
        // Graphic layer entries carry an empty class name and use StandardFeatureWeight.
        _classNames[n] = "";
        _properties[n] = LabelClassProperty.StandardFeatureWeight;
        _undoValues[n] = p.FeatureWeightOrig;
        _doValues[n] = p.FeatureWeight;
        n++;
      }

    }

    #endregion Constructors

    #region Protected Methods

    protected override async Task DoAsync()
    {
      try
      {
        await _mapping.UpdateLabelClassPropertiesAsync(Project.Current.GetID(), _map.URI, _layerPaths, _classNames, _properties, _doValues, Progressor.None);
      }
      catch
      {
        Trace.WriteLine("--------> UpdateMaplexLabelWeightsOperation : UpdateLabelClassPropertiesAsync failed");
      }
    }

    protected override async Task RedoAsync()
    {
      await DoAsync();
    }

    /// <summary>
    /// Restores the initial weights captured when the operation was built, using the same layer,
    /// class and property arrays as DoAsync.
    /// </summary>
    protected override async Task UndoAsync()
    {
      try
      {
        await _mapping.UpdateLabelClassPropertiesAsync(Project.Current.GetID(), _map.URI, _layerPaths, _classNames, _properties, _undoValues, Progressor.None);
      }
      catch
      {
        Trace.WriteLine("--------> UpdateMaplexLabelWeightsOperation : UpdateLabelClassPropertiesAsync failed");
      }
    }
    #endregion Protected Methods
  }
}
