using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Object3DRenderingFilter
{
  /// <summary>
  /// One block of a 3D object rendering filter: its title, the rendering mode it gives the objects it selects, and a filter
  /// type for each field of the layer's statistics with the values checked in it. A checked value, the mode or the title
  /// changing is raised as a property change, on which the filter view model applies the filter.
  /// </summary>
  public class Object3DRenderingFilterBlockViewModel : PropertyChangedBase
  {
    private readonly Object3DRenderingFilterViewModel _parent;
    private string _title;
    private bool _isExpanded = true;
    private Object3DRenderingFilterTypeViewModel _selectedFilterType;
    private Object3DRenderingModeViewModel _selectedObject3DRenderingMode;
    private ObservableCollection<Object3DRenderingModeViewModel> _object3DRenderingModes = new ObservableCollection<Object3DRenderingModeViewModel>();

    public Object3DRenderingFilterBlockViewModel(Object3DRenderingFilterViewModel parent, FilterParameters parameters)
    {
      _parent = parent;
      _title = parameters.Title;

      var filterTypes = new List<Object3DRenderingFilterTypeViewModel>();
      foreach (var fieldType in parameters.FieldTypeToValues.OrderBy(p => p.Key))
      {
        List<string> checkedValues = null;
        bool isVisible = parameters.VisibleFilterTypes != null && parameters.VisibleFilterTypes.TryGetValue(fieldType.Key, out checkedValues);
        var values = fieldType.Value.Select(v => new Object3DRenderingFilterValueViewModel(v, v, checkedValues != null && checkedValues.Contains(v))).ToList();
        foreach (var value in values)
          value.PropertyChanged += Value_PropertyChanged;

        var field = parameters.Fields?.FieldArray?.FirstOrDefault(f => string.Equals(f.Name, fieldType.Key, StringComparison.OrdinalIgnoreCase));
        filterTypes.Add(new Object3DRenderingFilterTypeViewModel(fieldType.Key, values, field?.Type ?? esriFieldType.String,
          string.Equals(fieldType.Key, parameters.DemolishedPhaseFieldType, StringComparison.OrdinalIgnoreCase),
          string.Equals(fieldType.Key, parameters.CreatedPhaseFieldType, StringComparison.OrdinalIgnoreCase),
          parameters.IncludeNullDemolishedFeatures, isVisible));
      }
      FilterTypes = filterTypes;

      _selectedObject3DRenderingMode = new Object3DRenderingModeViewModel(parameters.Object3DRenderingMode, parameters.Object3DRenderingMode.ToString(), null, null);
      UpdateAvailableObject3DRenderingModes(parameters.AvailableObject3DRenderingModes);
    }

    /// <summary>The filter types of the block, one for each field of the layer's statistics, in name order.</summary>
    public List<Object3DRenderingFilterTypeViewModel> FilterTypes { get; }

    public string Title
    {
      get => _title;
      set => SetProperty(ref _title, value);
    }

    public bool IsExpanded
    {
      get => _isExpanded;
      set => SetProperty(ref _isExpanded, value);
    }

    public Object3DRenderingFilterTypeViewModel SelectedFilterType
    {
      get => _selectedFilterType;
      set => SetProperty(ref _selectedFilterType, value);
    }

    /// <summary>The modes the block can take: its own and those no other block has.</summary>
    public ObservableCollection<Object3DRenderingModeViewModel> Object3DRenderingModes => _object3DRenderingModes;

    public Object3DRenderingModeViewModel SelectedObject3DRenderingMode
    {
      get => _selectedObject3DRenderingMode;
      set
      {
        if (value == null)
          return;
        SetProperty(ref _selectedObject3DRenderingMode, value);
      }
    }

    /// <summary>Lists the block's own mode and the modes that are still free (no other block has them).</summary>
    public void UpdateAvailableObject3DRenderingModes(IEnumerable<Object3DRenderingMode> availableModes)
    {
      var modes = new List<Object3DRenderingMode> { _selectedObject3DRenderingMode.Object3DRenderingMode };
      if (availableModes != null)
        modes.AddRange(availableModes.Where(m => m != _selectedObject3DRenderingMode.Object3DRenderingMode));

      _object3DRenderingModes.Clear();
      foreach (var mode in modes.OrderBy(m => m))
      {
        _object3DRenderingModes.Add(mode == _selectedObject3DRenderingMode.Object3DRenderingMode
          ? _selectedObject3DRenderingMode
          : new Object3DRenderingModeViewModel(mode, mode.ToString(), null, null));
      }
    }

    private void Value_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(Object3DRenderingFilterValueViewModel.IsChecked))
        return;

      var filterType = FilterTypes?.FirstOrDefault(t => t.Values != null && t.Values.Contains(sender));
      if (filterType == null)
        return;

      filterType.UpdateDisplayName();
      _parent?.UpdateManagerFilterTypeEnabledStates();
      NotifyPropertyChanged(nameof(FilterTypes));
    }
  }
}
