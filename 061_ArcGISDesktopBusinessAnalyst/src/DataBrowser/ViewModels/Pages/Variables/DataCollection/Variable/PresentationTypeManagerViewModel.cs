using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable
{
  /// <summary>
  /// The forms (percent, index, margin of error...) in which one variable can be shown, each with
  /// whether it is chosen.
  /// </summary>
  internal class PresentationTypeManagerViewModel
  {
    public PresentationTypeManagerViewModel(IEnumerable<PresentationType> supportedTypes, IEnumerable<PresentationType> selectedTypes)
    {
      var selected = new HashSet<PresentationType>(selectedTypes ?? Enumerable.Empty<PresentationType>());
      PresentationTypes = new ReadOnlyCollection<PresentationTypeViewModel>(
        (supportedTypes ?? Enumerable.Empty<PresentationType>())
          .Select(type => new PresentationTypeViewModel(type, selected.Contains(type), OnSelectionChanged)).ToList());
    }

    public ReadOnlyCollection<PresentationTypeViewModel> PresentationTypes { get; }

    /// <summary>
    /// Raised each time a form is chosen or unchosen.
    /// </summary>
    public event Action SelectedPresentationTypesChanged;

    private void OnSelectionChanged() => SelectedPresentationTypesChanged?.Invoke();
  }

  /// <summary>
  /// One form of a variable and whether it is chosen.
  /// </summary>
  internal class PresentationTypeViewModel : PropertyChangedBase
  {
    private readonly Action _selectionChanged;
    private bool _isSelected;

    public PresentationTypeViewModel(PresentationType model, bool isSelected, Action selectionChanged)
    {
      Model = model;
      _isSelected = isSelected;
      _selectionChanged = selectionChanged;
    }

    public PresentationType Model { get; }

    public bool IsSelected
    {
      get => _isSelected;
      set
      {
        if (SetProperty(ref _isSelected, value))
          _selectionChanged?.Invoke();
      }
    }
  }
}
