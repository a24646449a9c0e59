/*
 * Represents one device row in the terminal-connection editing pane and tracks which of the
 * device's terminals a line attaches to. The constructor turns the feature's parallel terminal
 * arrays into terminal infos plus display pairs in the same order, so a list index means the same
 * terminal in both. LoadExistingConnection records the stored terminal as the baseline. HasEdits
 * compares the current selection, the delete mark and the baseline, and it drives the asterisk in
 * DisplayName and the parent's CanApply. After the parent applies changes, UpdateAfterApply resets
 * the baseline, and the map commands are the parent's own instances.
 */
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace ArcGIS.Desktop.NetworkAnalysis.Facility
{
  internal class ConnectedDeviceViewModel : ViewModelBase
  {
    /// <summary>
    /// Terminal id 0 means no terminal: TerminalID treats it as unset, and LoadExistingConnection
    /// ignores a line whose ends are both 0.
    /// </summary>
    private const int _c_defaultTerminalValue = 0;

    private readonly ModifyTerminalConnectionsViewModel _parentPane;
    private ServiceContracts.DeviceMapFeature _dataFeature;
    private List<ServiceContracts.TerminalInfo> _dataTerminalInfos = new List<ServiceContracts.TerminalInfo>();
    private int _originalSelectedTerminalIndex;
    private bool _isSelected;
    private readonly int _terminalID;
    private int _selectedTerminalIndex;
    /// <summary>
    /// Pairs of name and validity kept in the same order as _dataTerminalInfos, so a list index
    /// equals SelectedTerminalIndex.
    /// </summary>
    private ObservableCollection<Tuple<string, bool>> _terminalsList = new ObservableCollection<Tuple<string, bool>>();
    private bool _priorConnectionExists;
    private bool _isMarkedForDelete;

    private RelayCommand _removeCommand;
    private FeatureLayer _layer;
    private long _oid;

    public ConnectedDeviceViewModel(ModifyTerminalConnectionsViewModel parentPane, ServiceContracts.DeviceMapFeature feature, FeatureLayer layer)
    {
      _dataFeature = feature;
      _parentPane = parentPane;

      _layer = layer;
      _oid = feature.OID;

      // Must run before LoadExistingConnection, which searches the terminal list built here.
      SetTerminals();
    }

    public string LayerName
    {
      get { return _dataFeature.layerName; }
    }

    public string DisplayName
    {
      get { return HasEdits ? _dataFeature.displayName + "*" : _dataFeature.displayName; }
    }

    public string ConnectedTo
    {
      // Picks the label by which end of the line the device sits on: the from point gives the From
      // label.
      get { return !_dataFeature.isConnectedToFromPoint ? $@"{ModifyTerminalConnectionsRes.To}:" : $@"{ModifyTerminalConnectionsRes.From}:"; }
    }

    public bool IsSelected
    {
      get { return _isSelected; }
      set
      {
        // Flashes only on a real change, and FlashFeature also requires IsSelected, so deselecting
        // never flashes.
        if (SetProperty(ref _isSelected, value, () => IsSelected))
        {
          FlashFeature();
        }
      }
    }

    public int TerminalID
    {
      // Resolution order: a nonzero _terminalID, then the only terminal, then the selected one;
      // for example terminals with ids 1 and 2 and index 1 selected give 2, and no terminals give
      // _terminalID.
      get
      {
        if (_dataTerminalInfos.Count > 0)
        {
          if (_terminalID != _c_defaultTerminalValue)
            return _terminalID;
          else if (_dataTerminalInfos.Count == 1)
            return _dataTerminalInfos.First().id;
          else if (SelectedTerminalIndex != -1)
            return _dataTerminalInfos[SelectedTerminalIndex].id;
        }

        return _terminalID;
      }
    }

    public int SelectedTerminalIndex
    {
      get
      {
        return _selectedTerminalIndex;
      }
      set
      {
        // The notifications and the CanApply update run even when the value is unchanged, and
        // CanApply is taken from this device's HasEdits alone.
        SetProperty(ref _selectedTerminalIndex, value, () => SelectedTerminalIndex);
        NotifyPropertyChanged("DisplayName");
        _parentPane.CanApply = HasEdits;
        NotifyPropertyChanged("IsSelectedTerminalValid");
      }
    }

    public bool HasEdits
    {
      // A device with no stored connection always counts as an edit, as does a delete mark;
      // otherwise, for example, a baseline of 0 with selection 1 gives true.
      get
      {
        if (!_priorConnectionExists)
          return true;
        if (_isMarkedForDelete)
          return true;
        if (_originalSelectedTerminalIndex != _selectedTerminalIndex)
          return true;
        return false;
      }
    }

    public bool PriorConnectionExists
    {
      get
      {
        return _priorConnectionExists;
      }
    }

    public bool IsMarkedForDelete
    {
      get
      {
        return _isMarkedForDelete;
      }
      set
      {
        SetProperty(ref _isMarkedForDelete, value, () => IsMarkedForDelete);
      }
    }

    public bool IsSelectedTerminalValid
    {
      get
      {
        // Indexes by the current selection; the flag came from terminalValidFlags being exactly 1.
        return _dataTerminalInfos[_selectedTerminalIndex].isValid;
      }
    }

    public FeatureLayer Layer
    {
      get { return _layer; }
    }

    public long OID
    {
      get { return _oid; }
    }

    public ObservableCollection<Tuple<string, bool>> TerminalsList
    {
      get
      {
        return _terminalsList; 
      }
    }

    public ServiceContracts.DeviceMapFeature GetDeviceFeature()
    {
      return _dataFeature;
    }

    public void LoadExistingConnection(ServiceContracts.LineMapFeature lineFeature)
    {
      // With no terminal on either end nothing is recorded, so _priorConnectionExists stays false
      // and HasEdits stays true.
      if (lineFeature.fromTerminalID == 0 && lineFeature.toTerminalID == 0)
        return;

      for (int index = 0; index < _dataTerminalInfos.Count; index++)
      {
        ServiceContracts.TerminalInfo terminal = _dataTerminalInfos[index];

        // Matches the line's terminal at the device's end; for example, a device on the from point
        // with fromTerminalID 3 and id 3 at index 2 sets both indexes to 2.
        if ((_dataFeature.isConnectedToFromPoint && terminal.id == lineFeature.fromTerminalID) ||
            (!_dataFeature.isConnectedToFromPoint && terminal.id == lineFeature.toTerminalID))
        {
          // Sets the baseline fields directly, without notifications or a CanApply update; the
          // first matching terminal wins.
          _selectedTerminalIndex = _originalSelectedTerminalIndex = index;
          _priorConnectionExists = true;
          return;
        }
      }
    }

    public void UpdateAfterApply(ConnectedDeviceUpdateType type)
    {
      // An addition makes the current selection the new baseline, so HasEdits turns false; a
      // deletion clears both flags, which makes HasEdits true again because no stored connection
      // remains.
      switch (type)
      {
        case ConnectedDeviceUpdateType.Addition:
          _priorConnectionExists = true;
          _originalSelectedTerminalIndex = _selectedTerminalIndex;
          NotifyPropertyChanged("SelectedTerminalIndex");
          break;
        case ConnectedDeviceUpdateType.Deletion:
          _priorConnectionExists = false;
          _isMarkedForDelete = false;
          NotifyPropertyChanged("IsMarkedForDelete");
          break;
      }

      NotifyPropertyChanged("DisplayName");
    }

    #region Commands

    public ICommand RemoveCommand
    {
      get
      {
        // Created on first use and always executable.
        return _removeCommand ?? (_removeCommand = new RelayCommand(() => { RemoveFeature(); }, true));
      }
    }

    /// <summary>
    /// These commands return the parent's instances, so every row shares one command object per
    /// action.
    /// </summary>
    public ICommand FlashSelectedItemCommand
    {
      get
      {
        return _parentPane.FlashSelectedItemCommand;
      }
    }

    public ICommand ZoomToSelectedItemCommand
    {
      get
      {
        return _parentPane.ZoomToSelectedItemCommand;
      }
    }

    public ICommand PanToSelectedItemCommand
    {
      get
      {
        return _parentPane.PanToSelectedItemCommand;
      }
    }

    public ICommand PopUpSelectedItemsCommand
    {
      get
      {
        return _parentPane.PopUpSelectedItemsCommand;
      }
    }

    public ICommand MapSelectSelectedItemsCommand
    {
      get
      {
        return _parentPane.MapSelectSelectedItemsCommand;
      }
    }

    public ICommand MapUnselectSelectedItemsCommand
    {
      get
      {
        return _parentPane.MapUnselectSelectedItemsCommand;
      }
    }

    public ICommand RemoveSelectedItemsCommand
    {
      get
      {
        return _parentPane.RemoveSelectedItemsCommand;
      }
    }
    #endregion Commands

    #region private functions

    private void SetTerminals()
    {
      List<ServiceContracts.TerminalInfo> terminalInfos = new List<ServiceContracts.TerminalInfo>();
      // Reads terminalIDs, terminalNames and terminalValidFlags at the same index, so the other
      // two arrays must be at least as long as terminalIDs.
      for (int index = 0; index < _dataFeature.terminalIDs.Length; index++)
      {
        ServiceContracts.TerminalInfo terminalInfo = new ServiceContracts.TerminalInfo();

        terminalInfo.id = _dataFeature.terminalIDs[index];
        terminalInfo.name = _dataFeature.terminalNames[index];
        terminalInfo.isValid = _dataFeature.terminalValidFlags[index] == 1;

        terminalInfos.Add(terminalInfo);
        _terminalsList.Add(new Tuple<string, bool>(terminalInfo.name, terminalInfo.isValid));
      }

      _dataTerminalInfos = terminalInfos;
    }

    private void FlashFeature()
    {
      if (IsSelected)
      {
        // An OID of -1 is never flashed.
        if (_dataFeature.OID != -1)
        {
          _parentPane.FlashFeature(_dataFeature);
        }
      }
    }

    private void RemoveFeature()
    {
      // Toggles the mark; only marking notifies the parent through RemoveDevice, and unmarking
      // just clears the flag.
      if (_isMarkedForDelete)
      {
        IsMarkedForDelete = false;
      }
      else
      {
        IsMarkedForDelete = true;
        _parentPane.RemoveDevice(this);
      }
    }

    #endregion
  }
}
