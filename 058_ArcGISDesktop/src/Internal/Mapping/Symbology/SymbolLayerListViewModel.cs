/*
 * Backs the symbol layer list. It builds one SymbolLayerOption per layer of a CIMMultiLayerSymbol,
 * handles selection commands from the list and its checkboxes, and keeps SelectedSymbolLayers
 * matching the options marked selected. LoadSymbolLayers fills the list and hooks each option.
 * After that, every IsSelected change on an option reassigns SelectedSymbolLayers and raises the
 * change that the hosting control forwards.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
  internal class SymbolLayerListViewModel : ViewModelBase
  {
    public ObservableCollection<SymbolLayerOption> SymbolLayers { get; } = new ObservableCollection<SymbolLayerOption>();

    private RelayCommand _toggleItemsSelectionCmd;
    private RelayCommand _checkBoxCheckedCmd;
    public SymbolLayerListViewModel()
    {
      // Both commands can always execute.
      _toggleItemsSelectionCmd = new RelayCommand(arg => ToggleItemsSelection(arg), () => true, true, false);
      _checkBoxCheckedCmd = new RelayCommand(arg => CheckBoxChecked(arg), () => true, true, false);
    }

    /// <summary>
    /// Holds a deferred LINQ query over SymbolLayers. It is evaluated when read, and each
    /// reassignment is a new object, so SetProperty always sees a change.
    /// </summary>
    private IEnumerable<CIMSymbolLayer> _selectedSymbolLayers;

    public IEnumerable<CIMSymbolLayer> SelectedSymbolLayers
    {
      get => _selectedSymbolLayers;
      set => SetProperty(ref _selectedSymbolLayers, value, () => SelectedSymbolLayers);
    }

    public ICommand ToggleItemsSelectionCmd => _toggleItemsSelectionCmd;
    private void ToggleItemsSelection(object arg)
    {
      // Receives the list's selected items. Any argument that is not an IList<object> is ignored.
      if (!(arg is IList<object> selectedItems))
        return;

      // Non-option items become null here and are skipped below. Each remaining option flips its
      // own state, so a mixed selection stays mixed.
      var symbolLayerOptions = selectedItems.Select(o => o as SymbolLayerOption);
      if (symbolLayerOptions == null)
        return;

      foreach (var su in symbolLayerOptions)
      {
        if (su != null)
          su.IsSelected = !su.IsSelected;
      }
    }

    public ICommand CheckBoxCheckedCmd => _checkBoxCheckedCmd;
    private void CheckBoxChecked(object arg)
    {
      // Handles the checkbox behavior's three modes: apply to all, exclusive select, or a single
      // checkbox.
      if (!(arg is ShortcutSupportCheckBoxBehavior.CheckBoxCheckedArgs e))
        return;

      if (e.ApplyToAll)
      {
        // An indeterminate (null) check state changes nothing in apply-to-all mode.
        if (!e.Checked.HasValue)
          return;

        foreach (var symbolLayer in SymbolLayers)
          symbolLayer.IsSelected = e.Checked.Value;
      }
      else if (e.ExclusiveSelect)
      {
        // Exclusive mode selects the target option and clears all others. It does nothing if the
        // item is not an option.
        if (!(e.Item is SymbolLayerOption targetSymbolLayerOption))
          return;

        foreach (var symbolLayer in SymbolLayers)
        {
          if (targetSymbolLayerOption == symbolLayer)
          {
            // if it's the one already selected, need to notify that the IsLayerSelected value has been changed
            if (symbolLayer.IsSelected)
              symbolLayer.NotifyIsSelectedValueChanged();
            else
              symbolLayer.IsSelected = true;
          }
          else
            symbolLayer.IsSelected = false;
        }
      }
      else
      {
        // single and shift select
        if (!e.Checked.HasValue)
          return;

        if (!(e.Item is SymbolLayerOption targetSymbolLayerOption))
          return;

        // Reference match, so an item that is not one of the current options is ignored.
        var symbolLayerOption = SymbolLayers.FirstOrDefault(s => s == targetSymbolLayerOption);
        if (symbolLayerOption == null)
          return;

        symbolLayerOption.IsSelected = e.Checked.Value;
      }
    }

    public void LoadSymbolLayers(CIMMultiLayerSymbol multiLayerSymbol)
    {
      // Detaches the old options first so they can no longer rewrite the selection once they leave
      // the list.
      ClearSymbolLayerOptionPropertyChangedHandlers();

      SymbolLayers.Clear();

      if (multiLayerSymbol == null)
      {
        return;
      }

      // A null or non-array SymbolLayers leaves the list empty and SelectedSymbolLayers unchanged.
      if (!(multiLayerSymbol.SymbolLayers is CIMSymbolLayer[] symbolLayers))
        return;

      var count = symbolLayers.Count();
      foreach (var sl in symbolLayers)
      {
        // Names count down in array order. With 3 layers, the first entry gets 3, then 2, then 1.
        var option = new SymbolLayerOption(multiLayerSymbol, sl, string.Format(SymbolRes.LayerNameFormat, count--));
        option.PropertyChanged += SymbolLayerOption_PropertyChanged;
        SymbolLayers.Add(option);
      }

      // Options start selected, so initially every layer is in the selection.
      SelectedSymbolLayers = SymbolLayers.Select(s => s.SymbolLayer);
    }

    private void SymbolLayerOption_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!(sender is SymbolLayerOption))
        return;

      if (string.Compare(e.PropertyName, "IsSelected", true) != 0)
        return;

      // Rebuilt on every IsSelected change from any option; other property changes are ignored.
      SelectedSymbolLayers = SymbolLayers.Where(s => s.IsSelected)?.Select(s => s.SymbolLayer);
    }

    private void ClearSymbolLayerOptionPropertyChangedHandlers()
    {
      foreach (var o in SymbolLayers)
      {
        o.PropertyChanged -= SymbolLayerOption_PropertyChanged;
      }
    }
  }
}
