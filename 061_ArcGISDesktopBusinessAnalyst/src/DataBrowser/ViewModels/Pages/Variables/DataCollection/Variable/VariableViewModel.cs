/*
 * Builds a variable's view model from its item. The field metadata, present when the item's data
 * is a DCField carrying FieldInfo, decides which forms are offered, and the presentation type
 * manager tracks which of them are chosen. Selection changes raise IsVariableSelectedChanged,
 * which group view models subscribe to, and form changes raise IsPresentationTypeChanged with this
 * view model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection;
using ArcGIS.Desktop.BusinessAnalyst.DataCollection.Common;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ServiceContracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable
{
  /// <summary>
  /// A variable of the data browser: its selection, the forms it can be shown in (from the bases that
  /// its field names) and the field's descriptive metadata.
  /// </summary>
  internal class VariableViewModel : PropertyChangedBase, IVariableViewModel
  {
    /// <summary>
    /// Starts cleared (false), not in the null mixed state.
    /// </summary>
    private bool? _isVariableSelected = false;

    /// <summary>The forms chosen at first are the given ones (the variable's own value when none are given).</summary>
    public VariableViewModel(IItem item, IEnumerable<PresentationType> selectedTypes = null)
    {
      Item = item;
      // Any item that isn't a DCField with FieldInfo leaves Field at its default, so its base
      // strings are null and only Default is offered.
      var field = (item.Data as DCField)?.FieldInfo;
      if (field != null)
        Field = field.Value;
      // Default is always offered, and each other form is added only when the field names what
      // that form needs. For example, a field with a percentbase and a MoeField offers Default,
      // Percent and MarginOfError, in that order.
      var types = new List<PresentationType> { PresentationType.Default };
      if (!string.IsNullOrEmpty(Field.percentbase))
        types.Add(PresentationType.Percent);
      if (!string.IsNullOrEmpty(Field.averagebase))
        types.Add(PresentationType.Average);
      if (!string.IsNullOrEmpty(Field.indextype))
        types.Add(PresentationType.Index);
      if (!string.IsNullOrEmpty(Field.MoeField))
        types.Add(PresentationType.MarginOfError);
      if (!string.IsNullOrEmpty(Field.ReliabilityField))
        types.Add(PresentationType.Reliability);
      // The manager builds entries only for offered forms, so given selected types that this field
      // doesn't support are dropped.
      PresentationTypeManager = new PresentationTypeManagerViewModel(types, selectedTypes ?? new[] { PresentationType.Default });
      PresentationTypeManager.SelectedPresentationTypesChanged += () => IsPresentationTypeChanged?.Invoke(this);
      VariableSelectCommand = new RelayCommand(() => IsVariableSelected = IsVariableSelected != true);
    }

    private DataCollectionField Field { get; }

    public IItem Item { get; }

    public string Name => Item.Alias;

    public bool? IsVariableSelected
    {
      get => _isVariableSelected;
      set
      {
        // The event fires only when SetProperty reports a real change, so setting the same value
        // twice notifies groups once.
        if (SetProperty(ref _isVariableSelected, value, nameof(IsVariableSelected)))
          IsVariableSelectedChanged?.Invoke();
      }
    }

    public event Action IsVariableSelectedChanged;

    public event Action<IVariableViewModelBase> IsPresentationTypeChanged;

    public event Action<IVariableViewModelBase> IsMultipleVariablesSelectedChanged;

    /// <summary>
    /// Extra options are shown only when some form beyond Default is offered.
    /// </summary>
    public bool HasAdditionalOptions => PresentationTypeManager.PresentationTypes.Count > 1;

    public ICommand VariableSelectCommand { get; }

    public PresentationTypeManagerViewModel PresentationTypeManager { get; }

    public bool IsMultipleSelectionSupported => false;

    public string Alias => Item.Alias;

    /// <summary>The data collection the variable comes from.</summary>
    public string Source => Item.ID?.CollectionID?.Value;

    public string Units => Field.units;

    public string Vintage => Field.vintage;

    public string Definition => Field.definition;

    public string Description => Field.description;

    public string Variable => Field.name;

    public string AverageBase => Field.averageBaseAlias;

    public string PercentBase => Field.percentBaseAlias;

    public string IndexType => Field.indextype;

    public string SourceInfo => Field.sourceInfo;
  }
}
