using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using System.Linq.Expressions;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using System;

namespace ArcGIS.Desktop.Internal.Mapping.Labeling.Ribbon
{
  // Util here is the labeling one (the upper parts that see this namespace have 010's Util too).
  using Util = LabelingUtil;

  /// <summary>
  /// Ribbon combo box listing the label class names of the most recently selected feature layer.
  /// Picking a name selects that class in the TOC, and TOC or label class changes refill the list
  /// and move the selection back.
  /// </summary>
  internal class LabelClassNameComboBox : CustomControl, IDisposable
  {
    /// <summary>
    /// While true, view model changes caused by this class's own refills and selections are
    /// ignored, so updating the list never writes a selection back to the TOC.
    /// </summary>
    private bool _suspendOnSelectionChange = false;
    private LabelClassSelectionViewModel _vm;
    private string _differentValuesStr = LocalResources.MapPropertyManagerRes.DifferentValues;
    // The table of contents hooked at construction, so Dispose unhooks the same one.
    private readonly MapTOC _toc = MappingModule.ActiveTOC;

    public LabelClassNameComboBox()
    {
      // Four subscriptions; Dispose removes exactly these four, so add any new one in both places.
      _toc.SelectedLayers.CollectionChanged += SelectedLayersChanged;
      _toc.SelectedLabelClasses.CollectionChanged += SelectedLabelClasses_CollectionChanged;
      FeatureLayerLabelClassesChangedEvents.Subscribe(FeatureLayerLabelClassesChanged);
      LabelClassPropertiesChangedEvent.Subscribe(LabelClassPropertiesChanged);

      Initialize();
    }

    ~LabelClassNameComboBox()
    {
      Dispose();
    }

    /// <summary>
    /// Initializes the control.
    /// </summary>
    public void Initialize()
    {
      if (!Util.MapTOC_MostRecentlySelectedLabelClass_IsInitialised)
        return;

      //fill the combobox with the label names
      RefreshComboBoxNames();
      
      //select the selected label class in TOC
      _suspendOnSelectionChange = true; SelectItem(); _suspendOnSelectionChange = false;

      //Update the enabled/disabled state
      UpdateState();
    }

    #region IDisposable

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
      _toc.SelectedLayers.CollectionChanged -= SelectedLayersChanged;
      _toc.SelectedLabelClasses.CollectionChanged -= SelectedLabelClasses_CollectionChanged;
      FeatureLayerLabelClassesChangedEvents.Unsubscribe(FeatureLayerLabelClassesChanged);
      LabelClassPropertiesChangedEvent.Unsubscribe(LabelClassPropertiesChanged);
    }

    #endregion //IDisposable

    /// <summary>
    /// The view model
    /// </summary>
    private LabelClassSelectionViewModel ViewModel
    {
      get
      {
        // The view model is built once, on first access, with its handler and both commands.
        // Keytip is copied only at that moment, so later Keytip changes do not reach it.
        if (_vm == null)
        {
          _vm = new LabelClassSelectionViewModel();
          _vm.PropertyChanged += ViewModelPropertyChanged;
          _vm.CreateLabelClassCmd = new RelayCommand(() => this.CreateLabelClass(), true);
          _vm.CreateLabelClassesFromSymbologyCmd = new RelayCommand(() => this.CreateLabelClassesFromSymbology(), true);
          _vm.Keytip = this.Keytip;
        }
        return _vm;
      }
    }
    /// <summary>
    /// Handles a property changed event for the view model.
    /// The property changes determines what operation is executed.
    /// </summary>
    private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var featureLayer = MappingModule.ActiveTOC?.MostRecentlySelectedLayer as FeatureLayer;

      // Only user picks get through: not during a programmatic refresh, not without a selected
      // label class, and not when the selected layer is not a feature layer.
      if (_suspendOnSelectionChange
        || ViewModel == null || !Util.MapTOC_HasSelectedLabelClass || featureLayer == null)
        return;

      // Other view model properties, such as the commands or the symbology flag, never change the
      // TOC selection.
      if (e.PropertyName == Util.LambdaToString<LabelClassSelectionViewModel>(x => x.SelectedLabelClassName))
      {
        SelectedLabelClasses_SetLabelClass(featureLayer, ViewModel.SelectedLabelClassName);
      }
    }

    /// <summary>
    /// Called when [feature layer label classes changed].
    /// </summary>
    private void FeatureLayerLabelClassesChanged(FeatureLayerLabelClassesChangedEventArgs e)
    {
      //ignore change if not for the selected layer
      var featureLayer = MappingModule.ActiveTOC?.MostRecentlySelectedLayer as FeatureLayer;
      // The list only shows classes of the most recently selected layer, so changes on any other
      // layer are ignored.
      if (featureLayer == null || featureLayer != e.FeatureLayer)
        return;

      //ignore if no label class is selected
      if (!Util.MapTOC_HasSelectedLabelClass)
        return;

      //update the labels
      RefreshComboBoxNames();
    }

    /// <summary>
    /// Called when [label class properties changed].
    /// </summary>
    private void LabelClassPropertiesChanged(LabelClassPropertiesChangedEventArgs e)
    {
      if (MappingModule.ActiveTOC?.SelectedLabelClasses is null)
        return;

      //just update the name when the label class changes
      if (e.Applies(new List<LabelClassProperty> { LabelClassProperty.Name, LabelClassProperty.Collection }) ||
        e.PropertyApplies(new List<LabelClassProperty> { LabelClassProperty.Name }))
      {
        // Only a rename or a change to the set of classes affects the list; other property edits
        // leave it as it is.
        RefreshComboBoxNames();
      }
    }

    /// <summary>
    /// Sets the labelClass of the selected label class to match with the selected combobox value
    /// </summary>
    /// <param name="featureLayer">The Featurelayer</param>
    /// <param name="labelClassName">The Label class name</param>
    private void SelectedLabelClasses_SetLabelClass(FeatureLayer featureLayer, string labelClassName)
    {
      //ignore if featurelayer is null
      if (featureLayer is null)
        return;

      //Get the toc
      var toc = MappingModule.ActiveTOC;
      if (toc is null)
        return;

      // Get the labelclasses in the layer
      var labelclasses = featureLayer.LabelClasses;
      // An empty layer has nothing to select, and the fallback below needs at least one class.
      if (labelclasses == null || labelclasses.Count == 0)
        return;

      // A name that no class of the layer has falls back to the layer's first label class.
      var labelclass = Util.FindLabelClassByName(labelclasses, labelClassName);
      if (labelclass != null)
      {
        toc.ClearAndSelectLabelClass(labelclass);
      }
      else
      {
        //otherwise select the first label class
        toc.ClearAndSelectLabelClass(labelclasses[0]);
      }
    }

    /// <summary>
    /// Selected Layers changed
    /// </summary>
    private void SelectedLayersChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // With no active map view, layer selection changes are ignored.
      if (MappingModule.ActiveMapViewInternal == null)
        return;

      SelectedLayersChanged();
    }
    private void SelectedLayersChanged()
    {
      if (!Util.MapTOC_MostRecentlySelectedLabelClass_IsInitialised)
        return;

      var fl = MappingModule.ActiveTOC?.MostRecentlySelectedLayer as FeatureLayer;
      if (fl == null)
        return;

      // The bound name collection and Enabled are updated on the UI thread.
      Utilities.RunOnUIThread(() =>
      {
        //Does not handle multi-selection currently
        RefreshComboBoxNames();
        UpdateState();
      });
    }

    /// <summary>
    /// LabelClass changed in the toc
    /// </summary>
    private void SelectedLabelClasses_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      if (!Util.MapTOC_HasSelectedLabelClass)
        return;

      SelectedLabelClasses_CollectionChanged();
    }
    private void SelectedLabelClasses_CollectionChanged()
    {
      Utilities.RunOnUIThread(() =>
      {
        // Checked again because the selection may have been cleared before the queued action runs.
        if (!Util.MapTOC_HasSelectedLabelClass)
          return;

        //re-initialize to update the names
        //- when multi-selection is use - clear the selection
        if (Util.IsSingleLabelClassSelection)
          Initialize();

        // This also runs for a multi-selection, where SelectItem shows the different-values text;
        // the flag keeps that text from selecting a class in the TOC.
        _suspendOnSelectionChange = true; SelectItem(); _suspendOnSelectionChange = false;
      });
    }


    /// <summary>
    /// Called when [update].
    /// </summary>
    protected override void OnUpdate()
    {
      // Nothing is bound until the ribbon has created the control as Content.
      var ctrl = Content as LabelClassSelectionControl;
      if (ctrl == null)
        return;

      // set the view model
      if (ctrl.ViewModel == null)
        ctrl.ViewModel = ViewModel;

      // update the content
      base.OnUpdate();

      // update state (enabled/disabled)
      UpdateState();
    }

    /// <summary>
    /// Updates the name in the Combobox
    /// </summary>
    private void RefreshComboBoxNames()
    {
      var fl = MappingModule.ActiveTOC?.MostRecentlySelectedLayer as FeatureLayer;

      // if there is no view - no need to update
      if (MappingModule.ActiveMapViewInternal == null || fl == null || ViewModel == null)
        return;

      // The classes are copied to an array before the bound list is cleared and refilled.
      var labelClasses = fl.LabelClasses?.ToArray();
      // if there are no labels - no need to update
      if ((labelClasses == null) || (labelClasses.Length == 0))
        return;

      // update names on UI:
      _suspendOnSelectionChange = true;
      // Clearing may push an empty selection through the two-way binding; the setter ignores it,
      // and the flag blocks any TOC update.
      ViewModel.LabelClassNames.Clear();
      foreach (var lc in labelClasses)
        ViewModel.LabelClassNames.Add(lc.Name);
      // Refilling drops the combo box selection, so the TOC's class is selected again afterwards.
      SelectItem();
      _suspendOnSelectionChange = false;
    }


    /// <summary>
    /// Updates the name on the Combobox
    /// </summary>
    private void SelectItem()
    {
      if (ViewModel == null)
        return;

      // The different-values text is not in the name list, so the combo box shows it without
      // matching an item.
      if (Util.IsMultipleLabelClassSelection)
      {
        ViewModel.SelectedLabelClassName = _differentValuesStr;
        return;
      }

      var labelClass = Util.MapTOC_MostRecentlySelectedLabelClass;
      if (labelClass == null)
        return;

      foreach (var name in ViewModel.LabelClassNames)
      {
        // Matched case-insensitively in the current culture; the first listed name that matches
        // wins.
        if (name.Equals(labelClass.Name, StringComparison.CurrentCultureIgnoreCase))
        {
          ViewModel.SelectedLabelClassName = name;
          break;
        }
      }
    }

    /// <summary>
    /// Create a label class
    /// </summary>
    public void CreateLabelClass()
    {
      // ignore if there is no selected label class
      var labelClass = Util.MapTOC_MostRecentlySelectedLabelClass;
      // The dialog opens for the layer of the most recently selected label class, not for the
      // selected layer.
      if (labelClass == null)
        return;

      // show create label class dialog
      Util.ShowCreateLabelClassDialog(labelClass.FeatureLayer);
    }
    /// <summary>
    /// Create label classes from symbology
    /// </summary>
    public Task CreateLabelClassesFromSymbology()
    {
      // ignore if there is no selected label class
      var labelClass = Util.MapTOC_MostRecentlySelectedLabelClass;
      // Returns a completed task so the command always gets a task back.
      if (labelClass == null)
        return Task.FromResult(0);

      return Util.ShowCreateLabelClassesFromSymbologyDialog(labelClass.FeatureLayer);
    }
    /// <summary>
    /// Update property, e.g. enabled.
    /// </summary>
    private void UpdateState()
    {
      // Enabled only while a feature layer is selected.
      bool state = false;
      if (Util.IsFeatureLayerSelected)
      {
        state = true;
      }
      // set state
      Enabled = state;
    }
  }
}
