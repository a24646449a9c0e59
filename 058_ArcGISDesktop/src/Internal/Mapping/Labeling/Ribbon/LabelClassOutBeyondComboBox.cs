/*
 * Drives a ribbon scale box for the minimum scale of the label classes selected in the table of
 * contents. The abstract base hooks the selected-label-class collection and the label class
 * property event. It asks for a refresh when the selection changes or when a minimum or maximum
 * scale is edited. The subclass reads the value in QueryAsync, converting the stored CIM scale
 * with the active map view's scales manager. It writes the value in ApplyAsync, converting it back
 * and sending one update for all selected classes.
 */
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Mapping.CommonControls.Ribbon;
using ArcGIS.Desktop.Internal.Mapping.Labeling.Operations;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
  using Util = LabelingUtil;

  internal abstract class LabelBeyondComboBoxBase : ScaleControlVMBase, IDisposable
  {
    public LabelBeyondComboBoxBase() :
      base(true, true, true, null, true, false) // readonly, allow free edit, DO snapping, allow feet, restricted to visible range
    {
      MappingModule.ActiveTOC.SelectedLabelClasses.CollectionChanged += SelectedLabelClasses_CollectionChanged;
      LabelClassPropertiesChangedEvent.Subscribe(LabelClassPropertiesChanged);
    }

    /// <summary>
    /// Explicit implementation, so the handlers are detached only when the instance is disposed
    /// through IDisposable; it removes the same two subscriptions the constructor adds.
    /// </summary>
    void IDisposable.Dispose()
    {
      MappingModule.ActiveTOC.SelectedLabelClasses.CollectionChanged -= SelectedLabelClasses_CollectionChanged;
      LabelClassPropertiesChangedEvent.Unsubscribe(LabelClassPropertiesChanged);
    }

    private void SelectedLabelClasses_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      //If active view is a map view and one or more labels
      if (!Util.MapTOC_MostRecentlySelectedLabelClass_IsInitialised)
        return;

      RefreshAsync();
    }

    private void LabelClassPropertiesChanged(LabelClassPropertiesChangedEventArgs e)
    {
      if (MappingModule.ActiveTOC is null || MappingModule.ActiveTOC.SelectedLabelClasses is null)
        return;

      // Only scale edits refresh the box; renames and other label class property changes are
      // ignored here.
      if (e.Applies(new List<LabelClassProperty>
      {
        LabelClassProperty.MinimumScale, LabelClassProperty.MaximumScale
      }))
      {
        RefreshAsync();
      }
    }

    public abstract override Task<double?> QueryAsync();

    public abstract override Task ApplyAsync(double val);
  }

  internal class LabelClassOutBeyondComboBox : LabelBeyondComboBoxBase
  {
    private LabelClassOutBeyondComboBox() : base()
    {

    }

    /// <summary>
    /// Queries the CIM and return the selected value.
    /// </summary>
    /// <returns></returns>
    public override Task<double?> QueryAsync()
    {
      var labelClasses = MappingModule.ActiveTOC.SelectedLabelClasses;
      // Until the most recently selected label class is set up, the box shows 0 rather than an
      // empty value.
      if (!Util.MapTOC_MostRecentlySelectedLabelClass_IsInitialised)
        return Task.FromResult<double?>(0.0);

      // Null means there is no single value: either nothing is selected, or the selected classes
      // hold different minimum scales, such as 5000 and 10000.
      if (labelClasses.Count == 0 || MultiSelect.IsDifferent(labelClasses, x => x.MinimumScale))
        return Task.FromResult<double?>(null);

      // get scale with ReferenceScale
      return Task.FromResult<double?>(MappingModule.ActiveMapViewInternal != null
          ? MappingModule.ActiveMapViewInternal.MapScalesManager.FromCIMScaleOrHeight(labelClasses[0].MinimumScale, false)
          : labelClasses[0].MinimumScale);
    }


    /// <summary>
    /// Applies the specified value to the selected label class
    /// </summary>
    public override Task ApplyAsync(double val)
    {
      //Get all the selected label classes
      var selection = LabelClass.ToArray(MappingModule.ActiveTOC.SelectedLabelClasses);
      if (selection == null || selection.Length == 0)
        return Task.FromResult(0);

      // get scale with ReferenceScale
      double cimVal = MappingModule.ActiveMapViewInternal != null
          ? MappingModule.ActiveMapViewInternal.MapScalesManager.ToCIMScaleOrHeight(val, false)
          : val;

      // Builds parallel arrays with one MinimumScale entry and one converted value per selected
      // class, so three selected classes give three identical pairs, sent as a single operation.
      List<LabelClassProperty> props = new List<LabelClassProperty>();
      List<object> values = new List<object>();
      foreach (var x in selection)
      {
        props.Add(LabelClassProperty.MinimumScale);
        values.Add(cimVal);
      }

      return UpdateLabelClassOperation.CreateAndApplyOperationAsync(selection, props.ToArray(), values.ToArray());
    }
  }
}
