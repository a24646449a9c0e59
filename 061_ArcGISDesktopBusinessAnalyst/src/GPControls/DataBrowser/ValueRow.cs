using System;
using System.Collections.Generic;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser;
using ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.GPControls.DataBrowser
{
  /// <summary>
  /// A variable row of the geoprocessing data browser controls: a variable picked in the data
  /// browser, listed by its alias, with the forms it can be shown in (the picked one chosen).
  /// </summary>
  internal class ValueRow : PropertyChangedBase, IVariableViewModelBase
  {
    private bool? _isVariableSelected = false;

    public ValueRow(IResultItem item)
    {
      Item = item;
      PresentationTypeManager = new PresentationTypeManagerViewModel(item.SupportedPresentationTypes, new[] { item.PresentationType });
      PresentationTypeManager.SelectedPresentationTypesChanged += () => IsPresentationTypeChanged?.Invoke(this);
      VariableSelectCommand = new RelayCommand(() => IsVariableSelected = IsVariableSelected != true);
    }

    public IResultItem Item { get; }

    public string Name => Item.Alias;

    public bool? IsVariableSelected
    {
      get => _isVariableSelected;
      set
      {
        if (SetProperty(ref _isVariableSelected, value, nameof(IsVariableSelected)))
          IsVariableSelectedChanged?.Invoke();
      }
    }

    public event Action IsVariableSelectedChanged;

    public event Action<IVariableViewModelBase> IsPresentationTypeChanged;

    public event Action<IVariableViewModelBase> IsMultipleVariablesSelectedChanged;

    public bool HasAdditionalOptions => PresentationTypeManager.PresentationTypes.Count > 1;

    public ICommand VariableSelectCommand { get; }

    public PresentationTypeManagerViewModel PresentationTypeManager { get; }

    public bool IsMultipleSelectionSupported => false;

    /// <summary>
    /// What a variable's id carries after it for each form of its values; the value itself has none.
    /// </summary>
    public static readonly IReadOnlyDictionary<PresentationType, string> Suffix = new Dictionary<PresentationType, string>
    {
      { PresentationType.Default, string.Empty },
      { PresentationType.Percent, "_P" },
      { PresentationType.Average, "_A" },
      { PresentationType.Index, "_I" },
      { PresentationType.MarginOfError, "_MOE" },
      { PresentationType.Reliability, "_REL" },
      { PresentationType.CoefficientOfVariation, "_CV" }
    };
  }
}
