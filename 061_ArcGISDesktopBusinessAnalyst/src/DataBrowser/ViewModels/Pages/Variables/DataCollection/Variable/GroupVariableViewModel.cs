/*
 * Keeps a three-state group check in step with its variables. The constructor copies the children
 * once and subscribes to each child's selection event, so any change in a child re-raises
 * IsVariableSelected and forwards the group's own event. Setting the group pushes the value down
 * to every child, and each child's change fires those events again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.DataBrowser.ViewModels.Pages.Variables.DataCollection.Variable
{
  /// <summary>
  /// A named group of variables on a page: selected when all its variables are, not selected when
  /// none is, null (mixed) otherwise; selecting it selects or clears them all.
  /// </summary>
  internal class GroupVariableViewModel : PropertyChangedBase, IGroupVariableViewModel
  {
    public GroupVariableViewModel(DataBrowserViewModel rootViewModel, string name, IEnumerable<IVariableViewModel> children)
    {
      RootViewModel = rootViewModel;
      Name = name;
      Children = children.ToArray();
      foreach (var child in Children)
        child.IsVariableSelectedChanged += OnChildSelectedChanged;
      // The command toggles the group: a mixed (null) or cleared group becomes selected, and a
      // fully selected group is cleared.
      VariableSelectCommand = new RelayCommand(() => IsVariableSelected = IsVariableSelected != true);
    }

    public DataBrowserViewModel RootViewModel { get; }

    public string Name { get; }

    public IEnumerable<IVariableViewModel> Children { get; }

    public bool? IsVariableSelected
    {
      get
      {
        // With no children, both All checks pass vacuously and the first one wins, so an empty
        // group reads as selected.
        if (Children.All(child => child.IsVariableSelected == true))
          return true;
        if (Children.All(child => child.IsVariableSelected == false))
          return false;
        return null;
      }
      set
      {
        // Null can't be pushed down to the children; the mixed state only ever arises from the
        // children themselves.
        if (value == null)
          return;
        foreach (var child in Children)
          child.IsVariableSelected = value;
      }
    }

    public event Action IsVariableSelectedChanged;

    public event Action<IVariableViewModelBase> IsPresentationTypeChanged;

    public event Action<IVariableViewModelBase> IsMultipleVariablesSelectedChanged;

    public bool HasAdditionalOptions => false;

    public ICommand VariableSelectCommand { get; }

    public PresentationTypeManagerViewModel PresentationTypeManager => null;

    public bool IsMultipleSelectionSupported => false;

    private void OnChildSelectedChanged()
    {
      NotifyPropertyChanged(nameof(IsVariableSelected));
      IsVariableSelectedChanged?.Invoke();
    }
  }
}
