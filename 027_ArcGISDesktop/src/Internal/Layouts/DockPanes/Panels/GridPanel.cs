/*
 * Holds an ordered set of sub-panels for a grid pane and shows one of them at a time, chosen by
 * SelectedPanelIndex. Setting the index updates each sub-panel's Visible flag, asks the parent to
 * re-query, and refreshes component selection when the components sub-panel is showing. Setting
 * properties and validating them are forwarded to the selected sub-panel, and Dispose detaches
 * each sub-panel's events.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
  internal class GridPanel : PropertyChangedBase, IDisposable
  {
    private int _selectedPanelIndex = 0;
    private GridPanelVMBase _parent = null;

    private List<GridSubPanelVMBase> _subPanels = new List<GridSubPanelVMBase>();

    /// <summary>
    /// Copies the array's entries into a private list, so later changes to the array do not change
    /// the panel set.
    /// </summary>
    internal GridPanel(GridPanelVMBase parent, GridSubPanelVMBase[] subPanels)
    {
      _parent = parent;
      foreach (var subPanel in subPanels)
      {
        _subPanels.Add(subPanel);
      }
    }

    public int SelectedPanelIndex
    {
      get
      {
        return _selectedPanelIndex;
      }

      set
      {
        // The return value of SetProperty is ignored, so the visibility loop and the re-query run
        // even when the index does not change.
        SetProperty(ref _selectedPanelIndex, value, () => SelectedPanelIndex);

        //Set all panels except the selected one to invisible
        for (int panelIndex = 0; panelIndex < _subPanels.Count; panelIndex++)
        {
          // With index 1 and three sub-panels, only the second one becomes visible, and an
          // out-of-range index hides them all.
          _subPanels[panelIndex].Visible = (panelIndex == _selectedPanelIndex);
        }

        //make sure gridlist is updated
        _parent.Query();

        //Make sure the selected grids are not properties panel grids
        if(ComponentsPanel?.Visible ?? false)
        {
          ComponentsPanel?.ComponentManager.RefreshSelection();
        }
      }
    }

    public GridOptionsPanelVMBase OptionsPanel
    {
      get
      {
        if (_subPanels == null)
          return null;

        foreach (var subPanel in _subPanels)
        {
          if (subPanel is GridOptionsPanelVMBase)
            return (subPanel as GridOptionsPanelVMBase);
        }

        return null;
      }
    }

    public GridComponentsPanel ComponentsPanel
    {
      get
      {
        foreach (var subPanel in _subPanels)
        {
          if (subPanel is GridComponentsPanel)
            return (subPanel as GridComponentsPanel);
        }

        return null;
      }
    }

    public GridSubPanelVMBase SelectedSubPanel
    {
      get
      {
        // An out-of-range index gives null instead of an exception.
        if (_selectedPanelIndex < 0 || _selectedPanelIndex >= _subPanels.Count)
          return null;

        return _subPanels[_selectedPanelIndex];
      }
    }

    /// <summary>
    /// Each access wraps the live list in a new read-only view, so callers see later changes but
    /// cannot edit the list.
    /// </summary>
    public ReadOnlyCollection<GridSubPanelVMBase> SubPanels => new ReadOnlyCollection<GridSubPanelVMBase>(_subPanels);

    public async Task SetProperties(CIMMapGrid[] grids)
    {
      await SelectedSubPanel.SetProperties(grids);
    }

    protected virtual string ValidateProperty(string propertyName)
    {
      return SelectedSubPanel.ValidateProperty(propertyName);
    }

    public void Dispose()
    {
      if (_subPanels != null)
      {
        foreach (var subPanel in _subPanels)
        {
          subPanel.RemoveEvents();
        }
      }
    }
  }
}
