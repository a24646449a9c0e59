/*
 * Undoable operation that applies standard label engine weight edits to one map. The constructor
 * flattens the edits into five parallel arrays: a feature-weight entry and a label-weight entry
 * for each label class, then one feature-weight entry per graphic layer. DoAsync and RedoAsync
 * send the new values through UpdateLabelClassPropertiesAsync, and UndoAsync sends the initial
 * values. Failures are written to the trace and swallowed.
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
  internal class UpdateStandardLabelWeightsOperation : LabelingOperation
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

    internal UpdateStandardLabelWeightsOperation(Map map, IEnumerable<StandardLabelClassWeightItem> LabelClassList, IEnumerable<StandardGraphicLayerWeightItem> GraphicLayerList) : base(map)
    {
      // Without an active map view the arrays stay null.
      if (ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal == null || ArcGIS.Desktop.Mapping.MappingModule.ActiveMapViewInternal.Map == null)
        return;

      _operationName = string.Format(OperationsRes.LabelingWeights);

      // Each label class is counted twice, once per weight. For example, 2 classes and 1 graphic
      // layer give 5 entries: feature weights at 0 to 1, label weights at 2 to 3 and the graphic
      // layer at 4. LabelClassList must yield the same items on every enumeration.
      int lenP = LabelClassList.Count() + LabelClassList.Count() + GraphicLayerList.Count();

      // With no items at all, the arrays stay null.
      if (lenP == 0)
        return;

      _layerPaths = new string[lenP];
      _classNames = new string[lenP];
      _properties = new LabelClassProperty[lenP];
      _doValues = new object[lenP];
      _undoValues = new object[lenP];

      int n = 0;
      foreach (StandardLabelClassWeightItem p in LabelClassList)
      {
        _layerPaths[n] = p.LayerPath;
        _classNames[n] = p.LabelClass.Name;
        _properties[n] = LabelClassProperty.StandardFeatureWeight;
        _undoValues[n] = p.InitialFeatureWeight;
        _doValues[n] = p.FeatureWeight;
        n++;
      }

      // Second pass over the same classes writes the label weights after all feature weights.
      foreach (StandardLabelClassWeightItem p in LabelClassList)
      {
        _layerPaths[n] = p.LayerPath;
        _classNames[n] = p.LabelClass.Name;
        _properties[n] = LabelClassProperty.StandardLabelWeight;
        _undoValues[n] = p.InitialLabelWeight;
        _doValues[n] = p.LabelWeight;
        n++;
      }

      foreach (StandardGraphicLayerWeightItem p in GraphicLayerList)
      {
        _layerPaths[n] = p.LayerPath;
        // Graphic layer entries carry an empty class name.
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
        Trace.WriteLine("--------> UpdateStandardLabelWeightsOperation : UpdateLabelClassPropertiesAsync failed");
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
        Trace.WriteLine("--------> UpdateStandardLabelWeightsOperation : UpdateLabelClassPropertiesAsync failed");
      }
    }
    #endregion Protected Methods
  }
}
