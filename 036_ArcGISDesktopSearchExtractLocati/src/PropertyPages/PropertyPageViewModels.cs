/*
 * Backs a set of property pages where the user edits lists of allowed terms. Each page is bound to
 * one term collection held in a shared CustomizableSettings object passed as Data[0]. Each derived
 * page picks its collection and the peer collections its terms are checked against, then calls the
 * base InitializeAsync. The base class hooks change events, keeps every term's invalid mark
 * current through CompareAndSet, and handles grid selection, deletion and in-place editing. On
 * commit the base scans for invalid terms using a static marker shared by all pages; on close it
 * drops invalid terms, stores the selected page ID in Data[1] and may flag the settings dirty.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Windows.Data;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Collections;
using System.Threading.Tasks;
using ArcGIS.Desktop.Core.Geoprocessing;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
  #region Base ViewModel

  //the following class is a base class for all the ViewModels, since they all share the same properties and commands

  internal class BaseCustomizeViewModel : ArcGIS.Desktop.Framework.Contracts.Page, IItemSelectionBatch, IItemEditing, IIsVisibleChangedVM
  {
    /// <summary>
    /// Shared by every page instance and holds the marker value of the last commit that found
    /// invalid terms. A page's commit scans its terms only when its own marker, after being
    /// incremented, is greater than this value.
    /// </summary>
    private static int _globalErrorMarker = 0;
    /// <summary>
    /// Reset to the global value on every term or collection change, so the next commit raises it
    /// to global+1 and always rescans. Example: global is 0 and pages A and B are at 0. A commits,
    /// becomes 1, finds an invalid term and sets global to 1. B then commits and becomes 1, which
    /// is not above 1, so B skips its scan and shows no second warning.
    /// </summary>
    private int _localErrorMarker;

    /// <summary>
    /// Derived pages replace this with a collection from the shared settings before
    /// base.InitializeAsync runs. The empty default stays only when Data[0] is not a
    /// CustomizableSettings.
    /// </summary>
    public BatchObservableCollection<ListTerm_Display> TermsColl { get; set; } = new BatchObservableCollection<ListTerm_Display>();

    /// <summary>
    /// Peer collections that each term is also checked against in CompareAndSet. It stays null on
    /// pages that set none, and the peer loop is then skipped.
    /// </summary>
    public IList<BatchObservableCollection<ListTerm_Display>> CollsToCompare { get; set; }

    protected override Task InitializeAsync()
    {
      // Subscribes to whichever collection TermsColl holds at this moment. That is why every
      // derived page assigns TermsColl before calling this base method.
      TermsColl.CollectionChanged += TermsColl_CollectionChanged;

      // Lets WPF bindings observe changes made on other threads, provided they hold
      // _termsColl_LOCK, the same lock the methods below take.
      BindingOperations.EnableCollectionSynchronization(TermsColl, _termsColl_LOCK);

      return base.InitializeAsync();
    }

    protected override void Uninitialize()
    {
      // Invalid terms are discarded when the page closes rather than kept in the shared settings.
      lock (_termsColl_LOCK)
        TermsColl.RunBatchJob(() =>
        {
          // Walks backwards so that RemoveAt does not shift items that have not been visited yet.
          // The handler is still attached while this runs.
          for (int k = TermsColl.Count - 1; k >= 0; k--)
          {
            if (!TermsColl[k].IsValid)
              TermsColl.RemoveAt(k);
          }
        });
      // Detached here because the collection belongs to the shared settings and outlives this page
      // instance.
      TermsColl.CollectionChanged -= TermsColl_CollectionChanged;
      // Needs at least two slots in Data: slot 1 receives the ID of the page that was selected
      // when the page closed.
      if (IsSelected && Data != null && 1 < Data.Length)
      {
        Data[1] = ID;
      }
      // _isDirty is set only by edits to a term's Name or CaseSensitive, not by adding or removing
      // terms. The flag is passed on only when Data[0] is a CustomizableSettings.
      if (_isDirty && Data != null && Data.Length != 0)
      {
        var disk = Data[0] as CustomizableSettings;
        if (disk != null)
          disk.IsDirty = true;
      }

      base.Uninitialize();
    }

    protected override Task CommitAsync()
    {
      // HasError is false on each commit unless a scan finds an invalid term and the user then
      // chooses Cancel.
      HasError = false;
      _localErrorMarker++;
      // Skips the scan when a commit on some page already reported an error at this marker level.
      // See the trace on _localErrorMarker.
      if (_localErrorMarker > _globalErrorMarker)
      {
        lock (_termsColl_LOCK)
          TermsColl.RunBatchJob(() =>
          {
            // Stops at the first invalid term, because one is enough to raise the warning and
            // record the marker.
            foreach (var display in TermsColl)
            {
              if (!display.IsValid)
              {
                _globalErrorMarker = _localErrorMarker;
                HasError = true;
                break;
              }
            }
          });

        if (HasError)
        {
          // OK clears HasError and lets the commit continue with the invalid terms still present;
          // Uninitialize removes them when it runs. Cancel leaves HasError true.
          if (MessageBoxResult.OK == DialogManager.ShowMessageBox(ExtractLocationsRes.InvalidTermsMessage, ExtractLocationsRes.InvalidTermsCaption, MessageBoxButton.OKCancel, MessageBoxImage.Warning))
          {
            HasError = false;
          }
        }
      }
      return base.CommitAsync();
    }


    private string _gridLabelText;
    /// <summary>
    /// Caption for the terms grid, filled from resources by each derived page.
    /// </summary>
    public string GridLabelText
    {
      get { return _gridLabelText; }

      set
      {
        SetProperty(ref _gridLabelText, value, () => GridLabelText);
      }
    }

    private bool _isChecked = false;
    /// <summary>
    /// Bound to the page's checkbox. Pages that own a UseStandard... setting load it here at start
    /// and write it back in their Uninitialize.
    /// </summary>
    public bool IsChecked
    {
      get { return _isChecked; }
      set
      {
        SetProperty(ref _isChecked, value, () => IsChecked);
      }
    }

    private string _checkBoxText;
    /// <summary>
    /// Checkbox caption, set only by pages that have a UseStandard... setting.
    /// </summary>
    public string CheckBoxText
    {
      get { return _checkBoxText; }

      set
      {
        SetProperty(ref _checkBoxText, value, () => CheckBoxText);
      }
    }

    #region ITerms

    /// <summary>
    /// Any add or remove marks the page modified and re-arms the commit scan by resetting the local
    /// marker. It then re-evaluates the invalid marks of every term.
    /// </summary>
    private void TermsColl_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      IsModified = true;
      _localErrorMarker = _globalErrorMarker;
      CompareAndSet();
    }

    /// <summary>
    /// Guards every enumeration and batch edit of TermsColl, and is registered with WPF collection
    /// synchronization in InitializeAsync.
    /// </summary>
    protected object _termsColl_LOCK = new object();

    /// <summary>
    /// True means _selectedCount is stale. It starts true so that the first read performs a count.
    /// </summary>
    private bool _updateCount = true;
    private int _selectedCount;
    /// <summary>
    /// Recounts selected terms only when the cache is stale. SelectionBatchFinish is the only place
    /// that marks it stale again, so between batches every read returns the last count.
    /// </summary>
    private void getUpdatedCount()
    {
      if (_updateCount)
      {
        _selectedCount = 0;
        lock (_termsColl_LOCK)
        {
          foreach (ListTerm_Display display in TermsColl)
          {
            if (display.IsSelected)
              _selectedCount++;
          }
        }
        _updateCount = false;
      }
    }
    /// <summary>
    /// Reading this property may take the lock and walk the whole collection.
    /// </summary>
    public int SelectedCount
    {
      get
      {
        getUpdatedCount();
        return _selectedCount;
      }
    }
    /// <summary>
    /// Serves as CanExecute for DeleteSelectedTermsCmd, so it works from the cached count.
    /// </summary>
    public bool HasAnySelected()
    {
      return 0 < SelectedCount;
    }

    private ListTerm_Display _termBeingEdited;
    /// <summary>
    /// Only one term is watched at a time. The setter detaches from the previous term and clears
    /// its IsEditing, then attaches to the new one. This keeps handlers from piling up as editing
    /// moves between rows.
    /// </summary>
    public ListTerm_Display TermBeingEdited
    {
      get { return _termBeingEdited; }
      set
      {
        if (_termBeingEdited != null)
        {
          _termBeingEdited.PropertyChanged -= TermPropChanged;
          _termBeingEdited.IsEditing = false;
        }
        SetProperty(ref _termBeingEdited, value, () => TermBeingEdited);
        // A null value ends editing without hooking anything.
        if (_termBeingEdited != null)
        {
          _termBeingEdited.PropertyChanged += TermPropChanged;
          _termBeingEdited.IsEditing = true;
        }
      }
    }
    
    /// <summary>
    /// Reacts only to Name and CaseSensitive, compared ignoring case. Other properties such as
    /// IsSelected or IsEditing are ignored. A null event or null property name compares unequal and
    /// is also ignored.
    /// </summary>
    private void TermPropChanged(object sender, PropertyChangedEventArgs e)
    {
      if (string.Compare("Name", e?.PropertyName, StringComparison.OrdinalIgnoreCase) == 0
        || string.Compare("CaseSensitive", e?.PropertyName, StringComparison.OrdinalIgnoreCase) == 0)
      {
        IsModified = true;
        _localErrorMarker = _globalErrorMarker;
        // This is the only place _isDirty becomes true, which makes Uninitialize flag the shared
        // settings.
        _isDirty = true;
        CompareAndSet();
      }
    }

    private bool _isDirty = false;

    /// <summary>
    /// Re-evaluates every term, first against its own collection and then against each peer
    /// collection in list order. The peer checks for a term stop at the first peer for which
    /// CompareAndSetInvalid returns true. The lock is held for the whole walk over TermsColl.
    /// </summary>
    private void CompareAndSet()
    {
      lock (_termsColl_LOCK)
      {
        foreach (ListTerm_Display display in TermsColl)
        {
          // Runs for every term before any peer check, so duplicates within the same list are also
          // evaluated.
          display.CompareAndSetInvalid(TermsColl, false);

          if (CollsToCompare != null)
          {
            foreach (BatchObservableCollection<ListTerm_Display> coll2 in CollsToCompare)
            {
              // A true result ends the peer checks for this term only; the outer loop goes on with
              // the next term.
              if (display.CompareAndSetInvalid(coll2, true))
              {
                break;
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Created on first read of the property and reused afterwards.
    /// </summary>
    private ArcGIS.Desktop.Framework.RelayCommand _selectAllTermsCmd;
    public ICommand SelectAllTermsCmd
    {
      get
      {
        if (_selectAllTermsCmd == null)
        {
          // The command parameter is expected to be the grid control. Any other argument,
          // including null, does nothing, and the command can always execute.
          _selectAllTermsCmd = new ArcGIS.Desktop.Framework.RelayCommand(
            (arg) =>
            {
              MultiSelector msel = arg as MultiSelector;
              if (msel != null)
                msel.SelectAll();
            },
            () => true, true, true);
        }
        return _selectAllTermsCmd;
      }
    }

    /// <summary>
    /// Created lazily like the select-all command.
    /// </summary>
    private ArcGIS.Desktop.Framework.RelayCommand _deleteSelectedTermsCmd;
    public ICommand DeleteSelectedTermsCmd
    {
      get
      {
        if (_deleteSelectedTermsCmd == null)
        {
          _deleteSelectedTermsCmd = new ArcGIS.Desktop.Framework.RelayCommand(
            () =>
            {
              // Uses the same backward removal as Uninitialize, run as one batch under the lock.
              lock (_termsColl_LOCK)
                TermsColl.RunBatchJob(() =>
                {
                  for (int k = TermsColl.Count - 1; k >= 0; k--)
                  {
                    if (TermsColl[k].IsSelected)
                      TermsColl.RemoveAt(k);
                  }
                });
            },
            () => HasAnySelected(), true, true);
        }
        return _deleteSelectedTermsCmd;
      }
    }

    #region IItemSelectionBatch Members

    /// <summary>
    /// No setup is needed; the work happens per item and when the batch finishes.
    /// </summary>
    public void SelectionBatchStart()
    {
      //do nothing
    }

    /// <summary>
    /// Items that are not ListTerm_Display are skipped. This only flags items; the selected count
    /// is refreshed in SelectionBatchFinish.
    /// </summary>
    public void SetItemsSelection(IList list, bool selected)
    {
      foreach (object obj in list)
      {
        ListTerm_Display display = obj as ListTerm_Display;
        if (display != null)
          display.IsSelected = selected;
      }
    }

    public void SelectionBatchFinish()
    {
      // Marks the cached count stale. The notification makes bindings read SelectedCount again,
      // which triggers the recount.
      _updateCount = true;

      //calculate and notify about the Count
      NotifyPropertyChanged(() => this.SelectedCount);
    }

    #endregion

    #region IItemEditing Members

    /// <summary>
    /// An argument that is not a term yields null, which ends editing of the current term.
    /// </summary>
    public void setItemEditing(object o)
    {
      TermBeingEdited = o as ListTerm_Display;
    }
    /// <summary>
    /// Canceled and completed edits are handled alike: the term is simply released and the flag is
    /// not used.
    /// </summary>
    public void itemEditingEnding(bool editIsCanceled)
    {
      TermBeingEdited = null;
    }

    #endregion

    #region IIsVisibleChangedVM Members

    /// <summary>
    /// Recomputes the invalid marks when the page becomes visible, because another page may have
    /// changed a peer collection while this one was hidden.
    /// </summary>
    public void IsVisibleChanged(bool oldValue, bool newValue)
    {
      if (newValue)
      {
        CompareAndSet();
      }
    }

    #endregion

    #endregion
  }


  #endregion Base ViewModel

  #region Property Pages ViewModels

  /// <summary>
  /// Compass pages: each one edits its own direction's terms and checks them against the other
  /// three directions.
  /// </summary>
  internal class NorthViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      // This pattern repeats on every page below. It binds to the shared collection only when
      // Data[0] is a CustomizableSettings, sets the label in every case, and calls the base last
      // so the base hooks the assigned collection.
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.North_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.South_TermsColl },
          { pbp.East_TermsColl },
          { pbp.West_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_North;

      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// The same scheme as North, with South's list as the edited one.
  /// </summary>
  internal class SouthViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.South_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.North_TermsColl },
          { pbp.East_TermsColl },
          { pbp.West_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_South;

      return base.InitializeAsync();
    }
  }

  internal class EastViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.East_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.North_TermsColl },
          { pbp.South_TermsColl },
          { pbp.West_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_East;

      return base.InitializeAsync();
    }
  }

  internal class WestViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.West_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.North_TermsColl },
          { pbp.South_TermsColl },
          { pbp.East_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_West;

      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// Prefix pages come in pairs, latitude with longitude, whose two collections are checked only
  /// against each other.
  /// </summary>
  internal class PreLatViewModel : BaseCustomizeViewModel
  {

    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.PreLat_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.PreLon_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_PreLat;

      return base.InitializeAsync();
    }
  }

  internal class PreLonViewModel : BaseCustomizeViewModel
  {

    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.PreLon_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.PreLat_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_PreLon;

      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// The same pairing as latitude and longitude, applied to the X and Y prefix lists.
  /// </summary>
  internal class PreXViewModel : BaseCustomizeViewModel
  {

    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.PreX_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.PreY_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_PreX;

      return base.InitializeAsync();
    }
  }

  internal class PreYViewModel : BaseCustomizeViewModel
  {

    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.PreY_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.PreX_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_PreY;

      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// The degrees page checks its terms against minutes and seconds, and carries a standard-symbols
  /// checkbox.
  /// </summary>
  internal class DegreesViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
       && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.Degrees_TermsColl;
        // Loaded before the base initialization and written back in Uninitialize.
        IsChecked = pbp.UseStandardDegreeSymbols;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.Minutes_TermsColl },
          { pbp.Seconds_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_Degrees;
      CheckBoxText = ExtractLocationsRes.UseStandardSymbols_Degrees;
      return base.InitializeAsync();
    }

    protected override void Uninitialize()
    {
      // Copies the checkbox state into the settings before the base cleanup runs.
      if (Data != null && Data.Length != 0
       && Data[0] is CustomizableSettings pbp)
      {
        pbp.UseStandardDegreeSymbols = IsChecked;
      }

      base.Uninitialize();
    }
  }

  /// <summary>
  /// Checked against minutes and seconds but not against Degrees_TermsColl, and the Degrees page
  /// does not list this collection either.
  /// </summary>
  internal class DecimalDegreesViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0 
        && Data[0] is CustomizableSettings pbp)
      {
       TermsColl = pbp.DecimalDegrees_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.Minutes_TermsColl },
          { pbp.Seconds_TermsColl }
        };
     }
      GridLabelText = ExtractLocationsRes.AllowedTerms_DecimalDegrees;
      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// Minutes are checked against both degree lists and against seconds.
  /// </summary>
  internal class MinutesViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0 
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.Minutes_TermsColl;
        IsChecked = pbp.UseStandardMinutesSymbols;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.Degrees_TermsColl },
          { pbp.DecimalDegrees_TermsColl },
          { pbp.Seconds_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_Minutes;
      CheckBoxText = ExtractLocationsRes.UseStandardSymbols_Minutes;
      return base.InitializeAsync();
    }

    protected override void Uninitialize()
    {
      if (Data != null && Data.Length != 0
       && Data[0] is CustomizableSettings pbp)
      {
        pbp.UseStandardMinutesSymbols = IsChecked;
      }

      base.Uninitialize();
    }
  }

  /// <summary>
  /// Seconds are checked against both degree lists and against minutes.
  /// </summary>
  internal class SecondsViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.Seconds_TermsColl;
        IsChecked = pbp.UseStandardSecondsSymbols;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.Degrees_TermsColl },
          { pbp.DecimalDegrees_TermsColl },
          { pbp.Minutes_TermsColl }
        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_Seconds;
      CheckBoxText = ExtractLocationsRes.UseStandardSymbols_Seconds;
      return base.InitializeAsync();
    }

    protected override void Uninitialize()
    {
      if (Data != null && Data.Length != 0
       && Data[0] is CustomizableSettings pbp)
      {
        pbp.UseStandardSecondsSymbols = IsChecked;
      }

      base.Uninitialize();
    }
  }

  /// <summary>
  /// No peer collections are set, so CollsToCompare stays null and terms are checked only within
  /// their own list.
  /// </summary>
  internal class DecimalViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.Decimal_TermsColl;
        IsChecked = pbp.UseStandardDecimalSymbols;
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_Decimal;
      CheckBoxText = ExtractLocationsRes.UseStandardSymbols_Decimal;
      return base.InitializeAsync();
    }

    protected override void Uninitialize()
    {
      if (Data != null && Data.Length != 0
       && Data[0] is CustomizableSettings pbp)
      {
        pbp.UseStandardDecimalSymbols = IsChecked;
      }

      base.Uninitialize();
    }
  }

  /// <summary>
  /// Has no checkbox and no peers, so it is limited to the shared list and the within-list check.
  /// </summary>
  internal class MetersViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.Meters_TermsColl;
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_Meters;
      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// Has no peers, but does have a standard-symbols checkbox that is round-tripped like the degrees
  /// one.
  /// </summary>
  internal class BetweenLatLonViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.BetweenLatLon_TermsColl;
        IsChecked = pbp.UseStandardBetweenLatLonSymbols;
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_BetweenLatLon;
      CheckBoxText = ExtractLocationsRes.UseStandardSymbols_BetweenLatLon;
      return base.InitializeAsync();
    }

    protected override void Uninitialize()
    {
      if (Data != null && Data.Length != 0
       && Data[0] is CustomizableSettings pbp)
      {
        pbp.UseStandardBetweenLatLonSymbols = IsChecked;
      }

      base.Uninitialize();
    }
  }

  /// <summary>
  /// Month pages: each month's terms are checked against the other eleven months' collections.
  /// </summary>
  internal class JanuaryViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.January_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.February_TermsColl },
          { pbp.March_TermsColl },
          { pbp.April_TermsColl },
          { pbp.May_TermsColl },
          { pbp.June_TermsColl },
          { pbp.July_TermsColl },
          { pbp.August_TermsColl },
          { pbp.September_TermsColl },
          { pbp.October_TermsColl },
          { pbp.November_TermsColl },
          { pbp.December_TermsColl }

        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_January;
      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// The same as January, with February's list edited and January's added to the peers.
  /// </summary>
  internal class FebruaryViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.February_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.January_TermsColl },
          { pbp.March_TermsColl },
          { pbp.April_TermsColl },
          { pbp.May_TermsColl },
          { pbp.June_TermsColl },
          { pbp.July_TermsColl },
          { pbp.August_TermsColl },
          { pbp.September_TermsColl },
          { pbp.October_TermsColl },
          { pbp.November_TermsColl },
          { pbp.December_TermsColl }

        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_February;
      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// The month pattern, with March as the edited list.
  /// </summary>
  internal class MarchViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.March_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.January_TermsColl },
          { pbp.February_TermsColl },
          { pbp.April_TermsColl },
          { pbp.May_TermsColl },
          { pbp.June_TermsColl },
          { pbp.July_TermsColl },
          { pbp.August_TermsColl },
          { pbp.September_TermsColl },
          { pbp.October_TermsColl },
          { pbp.November_TermsColl },
          { pbp.December_TermsColl }

        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_March;
      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// The month pattern, with April as the edited list.
  /// </summary>
  internal class AprilViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0 
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.April_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.January_TermsColl },
          { pbp.February_TermsColl },
          { pbp.March_TermsColl },
          { pbp.May_TermsColl },
          { pbp.June_TermsColl },
          { pbp.July_TermsColl },
          { pbp.August_TermsColl },
          { pbp.September_TermsColl },
          { pbp.October_TermsColl },
          { pbp.November_TermsColl },
          { pbp.December_TermsColl }

        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_April;
      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// The month pattern, with May as the edited list.
  /// </summary>
  internal class MayViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.May_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.January_TermsColl },
          { pbp.February_TermsColl },
          { pbp.March_TermsColl },
          { pbp.April_TermsColl },
          { pbp.June_TermsColl },
          { pbp.July_TermsColl },
          { pbp.August_TermsColl },
          { pbp.September_TermsColl },
          { pbp.October_TermsColl },
          { pbp.November_TermsColl },
          { pbp.December_TermsColl }

        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_May;
      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// The month pattern, with June as the edited list.
  /// </summary>
  internal class JuneViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0 
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.June_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.January_TermsColl },
          { pbp.February_TermsColl },
          { pbp.March_TermsColl },
          { pbp.April_TermsColl },
          { pbp.May_TermsColl },
          { pbp.July_TermsColl },
          { pbp.August_TermsColl },
          { pbp.September_TermsColl },
          { pbp.October_TermsColl },
          { pbp.November_TermsColl },
          { pbp.December_TermsColl }

        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_June;
      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// The month pattern, with July as the edited list.
  /// </summary>
  internal class JulyViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.July_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.January_TermsColl },
          { pbp.February_TermsColl },
          { pbp.March_TermsColl },
          { pbp.April_TermsColl },
          { pbp.May_TermsColl },
          { pbp.June_TermsColl },
          { pbp.August_TermsColl },
          { pbp.September_TermsColl },
          { pbp.October_TermsColl },
          { pbp.November_TermsColl },
          { pbp.December_TermsColl }

        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_July;
      return base.InitializeAsync();
    }
  }

  /// <summary>
  /// The month pattern, with August as the edited list.
  /// </summary>
  internal class AugustViewModel : BaseCustomizeViewModel
  {
    protected override Task InitializeAsync()
    {
      if (Data != null && Data.Length != 0
        && Data[0] is CustomizableSettings pbp)
      {
        TermsColl = pbp.August_TermsColl;
        CollsToCompare = new List<BatchObservableCollection<ListTerm_Display>>
        {
          { pbp.January_TermsColl },
          { pbp.February_TermsColl },
          { pbp.March_TermsColl },
          { pbp.April_TermsColl },
          { pbp.May_TermsColl },
          { pbp.June_TermsColl },
          { pbp.July_TermsColl },
          { pbp.September_TermsColl },
          { pbp.October_TermsColl },
          { pbp.November_TermsColl },
          { pbp.December_TermsColl }

        };
      }
      GridLabelText = ExtractLocationsRes.AllowedTerms_August;
      return base.InitializeAsync();
    }
  }
  #endregion Property Pages ViewModels
}
