/*
 * Wraps one PreferenceModel as a list row and keeps it in step with an optional, lazily loaded
 * PreferenceViewModel that holds the editable details. The constructor and Refresh copy scalar
 * values from the model. LoadDetailsAsync creates the details view model once and subscribes to
 * it. After that, a Name edit on either side is copied to the other, and Modified, Complete and
 * Tags are re-announced because they read live state from the model or the details. The Deleted
 * state and conflict flags are pushed into the model so that conflict checks across the row
 * collection see current values.
 */
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Resources;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  internal class PreferenceRowViewModel : ViewModelBase
  {
    #region Constructor
    public PreferenceRowViewModel(PreferenceModel model)
    {
      Model = model;
      OID = model.OID;
      Name = model.Name;
      Description = model.Description;
      Type = model.Type;
      Version = model.Version;

      // Subscribing to its own events lets a Name edit on the row reach the details view model
      // once it is loaded.
      PropertyChanged += OnRowPropertyChanged;
    }
    /// <summary>
    /// Re-reads the model's values. Only Name goes through SetProperty, so it is the only value
    /// here that raises a change and propagates to the details.
    /// </summary>
    private void Refresh()
    {
      OID = _model.OID;
      Name = _model.Name;
      Description = _model.Description;
      Type = _model.Type;
      Version = _model.Version;

    }
    /// <summary>
    /// Null when Model is not a PreferenceModel.
    /// </summary>
    private PreferenceModel _model => Model as PreferenceModel;

    private void OnRowPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Only applies to names
      if (e.PropertyName == "Name" && DetailsViewModel != null)
        DetailsViewModel.Name = Name;
    }
    /// <summary>
    /// Copies details edits back onto the row. Description has no notifying setter, so it is
    /// announced explicitly. Complete and Modified are raised for every property name, because any
    /// edit can change the model's edited and complete state.
    /// </summary>
    private void OnDetailsChanged(Object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        // Update row with changes triggered by the details viewmodel
        case "Name":
          // The equality check ends the round trip: a row Name change sets the details Name, whose
          // change event arrives here with an equal value and stops.
          if (Name.Equals(DetailsViewModel.Name))
            break;
          Name = DetailsViewModel.Name;
          NotifyPropertyChanged("Name");
          break;
        case "Description":
          Description = DetailsViewModel.Description;
          NotifyPropertyChanged("Description");
          break;
        case "Tags":
          NotifyPropertyChanged("Tags");
          break;
      }
      NotifyPropertyChanged("Complete");
      NotifyPropertyChanged("Modified");
    }
    #endregion

    #region Properties
    public long OID
    {
      get
      {
        return _OID;
      }
      set
      {
        _OID = value;
      }
    }
    public string Name
    {
      get
      {
        return _Name;
      }
      set
      {
        SetProperty(ref _Name, value);
      }
    }
    public string Description
    {
      get
      {
        return _Description;
      }
      set
      {
        _Description = value;
      }
    }
    public PreferenceType Type
    {
      get
      {
        return _Type;
      }
      set
      {
        _Type = value;
      }
    }
    public int Version
    {
      get
      {
        return _Version;
      }
      set
      {
        _Version = value;
      }
    }
    public string Tags
    {
      get
      {
        // Prefers the loaded details' live tags and otherwise uses the model's stored tags, joined
        // with ';'. For example, tags "a" and "b" give "a;b".
        return string.Join(';', this.DetailsViewModel?.Tags.ToList() ?? _model.Tags);
      }
    }
    public PreferenceViewModel DetailsViewModel
    {
      get
      {
        return _DetailsViewModel;
      }
      set
      {
        _DetailsViewModel = value;
      }
    }
    public bool Deleted
    {
      get
      {
        return _Deleted;
      }
      set
      {
        SetProperty(ref _Deleted, value);
        // Modified and Complete are computed from the model, so the model must be updated before
        // they are raised.
        _model.Deleted = value;
        NotifyPropertyChanged("Modified");
        NotifyPropertyChanged("Complete");
      }
    }
    public bool Duplicate
    {
      get
      {
        return _Duplicate;
      }
      set
      {
        SetProperty(ref _Duplicate, value);
      }
    }
    public bool HasConflict
    {
      get
      {
        return _HasConflict;
      }
      set
      {
        SetProperty(ref _HasConflict, value);
      }
    }

    /// <summary>
    /// Has no backing field, so every change that can affect it has to raise "Modified" by hand.
    /// </summary>
    public bool Modified
    {
      get { return _model.IsEdited; }
    }
    public bool Complete
    {
      get { return _model.IsComplete; }
    }

    #endregion

    /// <summary>
    /// Conflicts are recomputed for every eligible row of the same type as this one, not only for
    /// this row. Each row is compared against the models of the whole collection, including deleted
    /// and other-type rows.
    /// </summary>
    public void CheckForGlobalPreferenceConflicts(PreferenceViewCollection lstPreferenceRowVM)
    {
      if (this.Model is PreferenceModel)
      {
        PreferenceModel currentModel = (PreferenceModel)this.Model;

        // Syncs the row's Deleted flag into the model first, so the comparison sees it.
        currentModel.Deleted = this.Deleted;
        if (currentModel.AllowCheckForConflicts)
        {
          List<object> lstModels = lstPreferenceRowVM.Select(p => p.Model).ToList();
          foreach (PreferenceRowViewModel vm in lstPreferenceRowVM)
          {
            if (vm.Model is PreferenceModel)
            {
              PreferenceModel model = (PreferenceModel)vm.Model;

              if (model.AllowCheckForConflicts && model.Type == currentModel.Type)
              {
                vm.HasConflict = model.HasConflictComparedToAllPreferences(lstModels);
              }
            }
          }
        }
      }

    }

    /// <summary>
    /// Creates the details only on the first call. Later calls only re-raise notifications, which
    /// also keeps OnDetailsChanged from being subscribed twice.
    /// </summary>
    public async Task LoadDetailsAsync(AviationWorkspace aviationWorkspace)
    {

      if (_DetailsViewModel != null)
      {
        NotifyPropertyChanged("Complete");
        NotifyPropertyChanged("Modified");
        NotifyPropertyChanged("DetailsViewModel");
        return;
      }

      DetailsViewModel = await PreferenceFactory.WrapPreference(_model, aviationWorkspace);

      // If the factory returns null, the row stays without details and no notifications are
      // raised.
      if (DetailsViewModel == null)
        return;

      DetailsViewModel.PropertyChanged += OnDetailsChanged;

      NotifyPropertyChanged("Complete");
      NotifyPropertyChanged("Modified");
      NotifyPropertyChanged("DetailsViewModel");
    }

    /// <summary>
    /// Still raises the notifications when no details are loaded. Tags is raised because its getter
    /// reads the details' collection.
    /// </summary>
    public void UndoChanges()
    {
      DetailsViewModel?.UndoChanges();
      NotifyPropertyChanged("Modified");
      NotifyPropertyChanged("Complete");
      NotifyPropertyChanged("Tags");
    }
    public void UndoDelete()
    {
      // Goes through the Deleted setter so that the model flag and the Modified and Complete
      // notifications follow.
      Deleted = false;
    }

    #region Members

    private long _OID;
    private string _Name;
    private string _Description;
    private PreferenceType _Type;
    private int _Version;
    private PreferenceViewModel _DetailsViewModel;
    private bool _Deleted;
    private bool _Duplicate;
    private bool _HasConflict;
    #endregion
    /// <summary>
    /// Refreshes the row from the model first, then the details, then announces the model-derived
    /// flags.
    /// </summary>
    public void RefreshPreference()
    {
      Refresh();
      if (DetailsViewModel != null)
      {
        DetailsViewModel.Refresh();
      }
      NotifyPropertyChanged("Modified");
      NotifyPropertyChanged("Complete");
    }
  }
}
