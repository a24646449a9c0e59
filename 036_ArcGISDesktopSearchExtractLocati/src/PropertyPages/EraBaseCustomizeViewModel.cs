/*
 * Base view model for a property page that edits a list of era-aware terms held by the
 * CustomizableSettings in Data[0]. Derived pages assign TermsColl to one of the settings'
 * collections and then call InitializeAsync, which hooks change notifications and registers
 * _termsColl_LOCK with WPF, so the grid and this code lock the same object. Every collection
 * change, and every edit of a tracked property on the term being edited, marks the page modified
 * and re-runs CompareAndSet. CommitAsync warns about invalid terms, and a static marker keeps that
 * warning to one page per commit round. Uninitialize drops invalid terms and writes state back
 * into Data and the settings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Windows.Data;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Search.ExtractLocations.PropertyPages
{
  internal class EraBaseCustomizeViewModel : Page, IItemSelectionBatch, IItemEditing, IIsVisibleChangedVM
  {
    /// <summary>
    /// WPF takes this lock through EnableCollectionSynchronization, and every pass over TermsColl
    /// here takes it too, so binding reads and these loops do not overlap.
    /// </summary>
    protected object _termsColl_LOCK = new object();
    /// <summary>
    /// Starts as an empty placeholder; derived pages replace it with a settings-owned collection
    /// before base InitializeAsync runs.
    /// </summary>
    public BatchObservableCollection<EraListTerm_Display> TermsColl { get; set; } = new BatchObservableCollection<EraListTerm_Display>();
    /// <summary>
    /// Static, so every instance of this class and its subclasses shares it; it holds the marker of
    /// the last page whose commit found an invalid term.
    /// </summary>
    private static int _globalErrorMarker;
    /// <summary>
    /// Per-page counter that CommitAsync compares with _globalErrorMarker to decide whether this
    /// page validates again.
    /// </summary>
    private int _localErrorMarker;
    protected override Task InitializeAsync()
    {
      TermsColl.CollectionChanged += TermsColl_CollectionChanged;
      BindingOperations.EnableCollectionSynchronization(TermsColl, _termsColl_LOCK);
      return base.InitializeAsync();
    }
    protected override void Uninitialize()
    {
      lock (_termsColl_LOCK)
      {
        TermsColl.RunBatchJob(() =>
        {
          // Iterating from the end keeps the indices still to be visited valid while RemoveAt
          // shifts later items.
          for (int i = TermsColl.Count - 1; 0 <= i; i--)
          {
            if (!TermsColl[i].IsValid)
              TermsColl.RemoveAt(i);
          }
        });
      }

      // When this page is the selected one, its ID is left in the shared Data array at index 1.
      if (IsSelected && Data != null && 1 < Data.Length)
      {
          Data[1] = ID;
      }
      // Only TermPropChanged sets _isDirty, so only edits to Name, CaseSensitive, UseEra or
      // EraYear reach cs.IsDirty here.
      if (_isDirty)
      {
        if (Data != null && Data.Length > 0)
        {
          CustomizableSettings cs = Data[0] as CustomizableSettings;
          if (cs != null)
          {
            cs.IsDirty = true;
          }
        }
      }
      // This matches the += in InitializeAsync; without it, the collection would keep calling into
      // this page.
      TermsColl.CollectionChanged -= TermsColl_CollectionChanged;
      base.Uninitialize();
    }
    protected override Task CommitAsync()
    {
      HasError = false;
      _localErrorMarker++;
      // Example: pages A and B both start at 0, with the global marker at 0. A commits, so its
      // local marker becomes 1; 1 > 0, so A checks, finds an invalid term and sets the global
      // marker to 1. B then commits; its local marker becomes 1, and 1 > 1 fails, so B skips the
      // check and only one warning appears.
      if (_localErrorMarker > _globalErrorMarker)
      {
        lock (_termsColl_LOCK)
        {
          TermsColl.RunBatchJob(() =>
          {
            foreach (EraListTerm_Display display in TermsColl)
            {
              if (!display.IsValid)
              {
                _globalErrorMarker = _localErrorMarker;
                HasError = true;
                break;
              }
            }
          });
        }
        // When the box returns OK, HasError is cleared, so the page is not left in error once the
        // user has acknowledged the warning.
        if (HasError && MessageBoxResult.OK == DialogManager.ShowMessageBox(ExtractLocationsRes.InvalidTermsMessage, ExtractLocationsRes.InvalidTermsCaption, MessageBoxButton.OK, MessageBoxImage.Warning))
          HasError = false;
      }
      return base.CommitAsync();
    }

    #region Binding Properties

    private string _gridLabelText;
    public string GridLabelText
    {
      get { return _gridLabelText; }
      set { SetProperty(ref _gridLabelText, value, "GridLabelText"); }
    }

    private bool _isChecked;
    public bool IsChecked
    {
      get { return _isChecked; }
      set { SetProperty(ref _isChecked, value, "IsChecked"); }
    }

    private string _checkBoxText;
    public string CheckBoxText
    {
      get { return _checkBoxText; }
      set { SetProperty(ref _checkBoxText, value, "CheckBoxText"); }
    }

    // This method is attached to the ObservableCollection in InitializeAsync().
    // It allows us to know when the content added/removed/replaced in the collection
    private void TermsColl_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      IsModified = true;

      // Setting the local marker back to the global one means the next CommitAsync increments past
      // it and validates this page again.
      _localErrorMarker = _globalErrorMarker;

      CompareAndSet();
    }

    public IList<BatchObservableCollection<ListTerm_Display>> CollsToCompare { get; set; }
    /// <summary>
    /// For each term, checks it first against its own collection, then against each collection in
    /// CollsToCompare until a call returns true. When CollsToCompare is null, only the
    /// own-collection check runs.
    /// </summary>
    private void CompareAndSet()
    {
      lock (_termsColl_LOCK)
      {
        foreach (ListTerm_Display display in TermsColl)
        {
          display.CompareAndSetInvalid(TermsColl, false);

          if (CollsToCompare != null)
          {
            foreach (BatchObservableCollection<ListTerm_Display> otherColl in CollsToCompare)
            {
              // If the term is invalid, no need to keep checking
              if (display.CompareAndSetInvalid(otherColl, true))
              {
                break;
              }
            }
          }
        }
      }
    }

    private bool _updateCount = true;
    private int _selectedCount;
    /// <summary>
    /// Recounts only while _updateCount is set, which is true at the start and after each
    /// SelectionBatchFinish; otherwise the cached count is returned.
    /// </summary>
    private void getUpdatedCount()
    {
      if (_updateCount)
      {
        _selectedCount = 0;
        lock (_termsColl_LOCK)
        {
          foreach (EraListTerm_Display display in TermsColl)
          {
            if (display.IsSelected)
              _selectedCount++;
          }
        }
        _updateCount = false;
      }
    }
    public int SelectedCount { get { getUpdatedCount(); return _selectedCount; } }
    /// <summary>
    /// Serves as the CanExecute of DeleteSelectedTermsCmd.
    /// </summary>
    public bool HasAnySelected()
    {
      return 0 < SelectedCount;
    }

    private bool _isDirty;

    #region Selected Term & Edit

    private EraListTerm_Display _termBeingEdited;
    public EraListTerm_Display TermBeingEdited
    {
      get { return _termBeingEdited; }
      set
      {
        // The previous term is detached and its IsEditing cleared before the swap, so only the
        // term now being edited reports here; assigning null simply ends the edit.
        if (_termBeingEdited != null)
        {
          _termBeingEdited.PropertyChanged -= TermPropChanged;
          _termBeingEdited.IsEditing = false;
        }
        SetProperty(ref _termBeingEdited, value, "TermBeingEdited");
        if (_termBeingEdited != null)
        {
          _termBeingEdited.PropertyChanged += TermPropChanged;
          _termBeingEdited.IsEditing = true;
        }
      }
    }
    private void TermPropChanged(object sender, PropertyChangedEventArgs e)
    {
      // Matching ignores case; a null event or property name matches none of the four names and is
      // ignored.
      if (0 == string.Compare("Name", e?.PropertyName, StringComparison.OrdinalIgnoreCase)
        || 0 == string.Compare("CaseSensitive", e?.PropertyName, StringComparison.OrdinalIgnoreCase)
        || 0 == string.Compare("UseEra", e?.PropertyName, StringComparison.OrdinalIgnoreCase)
        || 0 == string.Compare("EraYear", e?.PropertyName, StringComparison.OrdinalIgnoreCase))
      {
        IsModified = true;
        _localErrorMarker = _globalErrorMarker;
        _isDirty = true;
        CompareAndSet();
      }
    }
    #endregion Selected Term & Edit
    #endregion Binding Properties

    #region Commands

    private RelayCommand _selectAllTermsCmd;
    public ICommand SelectAllTermsCmd
    {
      get
      {
        if (null == _selectAllTermsCmd)
          _selectAllTermsCmd = new RelayCommand(o =>
          {
            // Anything that is not a MultiSelector, such as a DataGrid, is ignored; CanExecute is
            // always true.
            if (o is MultiSelector ms)
            {
              ms.SelectAll();
            }
          }, () => { return true; });
        return _selectAllTermsCmd;
      }
    }

    private RelayCommand _deleteSelectedTermsCmd;
    public ICommand DeleteSelectedTermsCmd
    {
      get
      {
        if (null == _deleteSelectedTermsCmd)
          _deleteSelectedTermsCmd = new RelayCommand(() =>
          {

            lock (_termsColl_LOCK)
            {
              TermsColl.RunBatchJob(() =>
              {
                // Removes from the end so the earlier indices stay valid.
                for (int i = TermsColl.Count - 1; 0 <= i; i--)
                {
                  if (TermsColl[i].IsSelected)
                    TermsColl.RemoveAt(i);
                }
              });
            }
          }, () =>
          {
            return HasAnySelected();
          });
        return _deleteSelectedTermsCmd;
      }
    }
    #endregion Commands

    #region Interface Implementations

    #region IItemSelectionBatch
    public void SelectionBatchStart()
    {
      // no need to do anything here
    }
    /// <summary>
    /// Items that are not ListTerm_Display are skipped; the selected count is refreshed only in
    /// SelectionBatchFinish.
    /// </summary>
    public void SetItemsSelection(IList list, bool selected)
    {
      foreach (var item in list)
      {
        if (item is ListTerm_Display display)
        {
          display.IsSelected = selected;
        }
      }
    }
    public void SelectionBatchFinish()
    {
      // Marks the cached count stale and raises SelectedCount, so bindings re-read it through
      // getUpdatedCount.
      _updateCount = true;
      NotifyPropertyChanged("SelectedCount");
    }
    #endregion IItemSelectionBatch

    #region IItemEditing
    public void setItemEditing(object o)
    {
      // An argument that is not an EraListTerm_Display becomes null, which ends any current edit.
      TermBeingEdited = o as EraListTerm_Display;
    }

    public void itemEditingEnding(bool editIsCanceled)
    {
      // editIsCanceled is not consulted; both outcomes detach the term.
      TermBeingEdited = null;
    }
    #endregion IItemEditing

    #region IIsVisibleChangedVM
    public void IsVisibleChanged(bool oldValue, bool newValue)
    {
      if (newValue)
      {
        // Re-marking when the page is shown picks up changes made to the compared collections
        // while it was hidden.
        CompareAndSet();
      }
    }
    #endregion IIsVisibleChangedVM


    #endregion Interface Implementations
  }
}
