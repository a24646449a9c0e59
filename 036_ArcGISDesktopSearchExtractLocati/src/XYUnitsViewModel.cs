using ESRI.ArcGIS.ItemIndex;
using Newtonsoft.Json;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml.Serialization;

using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Utilities;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;


using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;

namespace ArcGIS.Desktop.Search.ExtractLocations;

internal class XYUnitsViewModel : OKDialogViewModelBase, IItemSelectionBatch, IItemEditing {

  private SpatialReference   _spatialRef;
  public BatchObservableCollection<XYUnits> UnitsColl { get; set; } = [];

  private int _selectedCount;

  public XYUnitsViewModel (IList<XYUnits> xyUnitsList, SpatialReference sr) {
    this._spatialRef = sr;

    this.UnitsColl.CollectionChanged += this.UnitsColl_CollectionChanged;

    // Synchronize the Units collection so that _unitsColl_LOCK is used to control access 
    // to it when updating the list or iterating over it.             
    BindingOperations.EnableCollectionSynchronization (this.UnitsColl, this._unitsColl_LOCK);

    // Fill collection with incoming Units
    lock (this._unitsColl_LOCK) this.UnitsColl.RunBatchJob (() => {
      this.UnitsColl.Clear();
      foreach (XYUnits xyUnits in xyUnitsList)
        this.UnitsColl.Add(new XYUnits(xyUnits));
      });
  } // END constructor

  /// <summary>
  /// Meters only when a spatial reference exists and is not geographic; a null reference falls back
  /// to radians, the same as a geographic one.
  /// </summary>
  public string UseXY_wUnits_headerText => !(this._spatialRef?.IsGeographic ?? true) ?
        ExtractLocationsRes.MetersUnit :
        ExtractLocationsRes.RadiansUnit;

  // Re-validate all units whenever the collection changes.
  private void UnitsColl_CollectionChanged (object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
    // Every unit is compared against the whole collection, so one add or remove can change the
    // validity of units that did not change themselves.
    lock (this._unitsColl_LOCK) foreach (XYUnits unit in this.UnitsColl)
        unit.CompareAndSetInvalid(this.UnitsColl);
    } // End of UnitsColl_CollectionChanged()

  // Count-related properties need to be updated after adding and scanning operations.
  private bool _updateCount = true;
  /// <summary>
  /// Recounts only after SelectionBatchFinish has set _updateCount, so repeated reads of
  /// SelectedCount between selection batches cost nothing.
  /// </summary>
  private void getUpdatedCount () {
    if (this._updateCount) {
      this._selectedCount = 0;

      lock (this._unitsColl_LOCK) foreach (XYUnits info in this.UnitsColl) {
          if (info.IsSelected) this._selectedCount++;
        }
      this._updateCount = false;
      }
  } // END getUpdatedCount() -------------------------------------------------------------------

  // Count-related properties need to be updated before they are accessed.
  public int SelectedCount {
    get {
      this.getUpdatedCount();
      return this._selectedCount;
    }
  }

  // Support the "Delete" command
  public bool HasAnySelected () {
    // It's faster to use the count.
    return 0 < this.SelectedCount;
  }

  // Return the unit being edited.
  private XYUnits _unitBeingEdited;
  public XYUnits UnitBeingEdited {
    get => this._unitBeingEdited;
    set {
      // The outgoing unit loses its handler and editing flag before the new one is stored, so at
      // most one unit is ever hooked to UnitPropChanged.
      if (this._unitBeingEdited != null) {
        this._unitBeingEdited.PropertyChanged -= this.UnitPropChanged;
        this._unitBeingEdited.IsEditing = false;
        }
      this.SetProperty(ref this._unitBeingEdited, value);
      if (this._unitBeingEdited != null) {
        this._unitBeingEdited.PropertyChanged += this.UnitPropChanged;
        this._unitBeingEdited.IsEditing = true;
        }
    }
  }

  // Re-validate all units when the name or case sensitivity of the edited unit changes.
  private void UnitPropChanged (object sender, System.ComponentModel.PropertyChangedEventArgs e) {
    // Only Name and CaseSensitive feed the conflict check; other property changes skip the full
    // rescan. A null event argument matches neither name.
    if (string.Compare(e?.PropertyName, nameof(XYUnits.Name), StringComparison.OrdinalIgnoreCase) == 0
     || string.Compare(e?.PropertyName, nameof(XYUnits.CaseSensitive), StringComparison.OrdinalIgnoreCase) == 0)
      lock (this._unitsColl_LOCK) foreach (XYUnits ofInterest in this.UnitsColl)
          ofInterest.CompareAndSetInvalid(this.UnitsColl);
    } // END UnitPropChanged()

  // Button-triggered "Select all" command 
  private RelayCommand _selectAllUnitsCmd;
  public ICommand SelectAllUnitsCmd {
    get {
      if (this._selectAllUnitsCmd == null)
        this._selectAllUnitsCmd = new RelayCommand(
          (o) => {
            // The parameter is expected to be the list control itself; anything else makes the
            // command do nothing.
            if (o is System.Windows.Controls.Primitives.MultiSelector listView) listView.SelectAll();
            }, // END lambda function
          () => true,
          true, true
          ); // END RelayCommand constructor
      return this._selectAllUnitsCmd;
      }
  } // END property SelectAllUnitsCmd ----------------------------------------------------------

  // Support the "Delete" command and property
  private RelayCommand _deleteSelectedUnitsCmd;
  public ICommand DeleteSelectedUnitsCmd {
    get {
      if (this._deleteSelectedUnitsCmd == null)
        this._deleteSelectedUnitsCmd = new RelayCommand(
          () => {
            // Must access under our standard lock.
            lock (this._unitsColl_LOCK) this.UnitsColl.RunBatchJob(() => {
                // Do a reverse loop to get around the "for" loop not reacting properly to the index changing as we remove items.
                for (int i = this.UnitsColl.Count - 1; 0 <= i; i--)
                  if (this.UnitsColl[i].IsSelected) this.UnitsColl.RemoveAt(i);
                }); // END lock () .. RunBatchJob() .. DEL lambda function
            }, // END lambda function & RelayCommand constructor
          this.HasAnySelected,
          true, true
          ); // END RelayCommand constructor
    return this._deleteSelectedUnitsCmd;
      }
  } // END property DeleteSelectedUnitsCmd -----------------------------------------------------

  #region IItemSelectionBatch (Serial) implementation --------------------------------------

  /// <summary>
  /// Nothing to prepare; the count is only marked stale when the batch finishes.
  /// </summary>
  public void SelectionBatchStart () {}

  // This implementation is for ListView "SelectedItems" properties.
  public void SetItemsSelection (System.Collections.IList list, bool selected) {
    foreach (object obj in list) {
      if (obj is XYUnits xyUnits) xyUnits.IsSelected = selected;
      }
  } // END SetItemsSelection() 

  public void SelectionBatchFinish() {
    this._updateCount = true;
    this.NotifyPropertyChanged(nameof(this.SelectedCount));
  }

  #endregion IItemSelectionBatch -----------------------------------------------------------------


  #region IItemEditing (Serial) implementation ---------------------------------------------------

  /// <summary>
  /// Anything that is not an XYUnits clears the edited unit, which also unhooks the previous one.
  /// </summary>
  public void setItemEditing (object o) { this.UnitBeingEdited = o as XYUnits; }

  public void itemEditingEnding (bool editIsCanceled) { this.UnitBeingEdited = null; }

  #endregion IItemEditing ------------------------------------------------------------------------

  /// <summary>
  /// Shared by every read and write of UnitsColl, including the binding engine through
  /// EnableCollectionSynchronization, so the collection can be changed off the UI thread.
  /// </summary>
  private object _unitsColl_LOCK = new object();


  // Validate that all units in the collection are valid before closing.
  public override void OnOK() {
    // Warns once at the first invalid unit. OK closes the dialog with the invalid units kept;
    // Cancel returns without closing.
    foreach (XYUnits xyUnits in this.UnitsColl) 
      if (xyUnits != null && !xyUnits.IsValid) {
        if (MessageBoxResult.OK == DialogManager.ShowMessageBox(
          ExtractLocationsRes.InvalidUnitsMessage, ExtractLocationsRes.InvalidUnitsCaption,
          System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Warning
          )) break;
        else 
          return; // Keep the dialog open so the units can be fixed.
        } // IF != null, not IsValid

    base.OnOK();
  } // END OnOk() ------------------------------------------------------------------------------

  private RelayCommand _addFromListCmd;
  public System.Windows.Input.ICommand AddFromListCmd {
    get {
      if (this._addFromListCmd == null)
        this._addFromListCmd = new RelayCommand(
          async () => {
            // The list dialog gets the same spatial reference so its units match this dialog's
            // meters/radians choice.
            SelectUnitsViewModel vm = new(this._spatialRef);
            await vm.init();

            // Wait inside for the user to press OK or Cancel and update vm.DialogResult.
            DialogManager.ShowDialog(vm, this);

            // The whole point of this is that the user pressed 'OK'. 
            // If the user pressed 'Cancel' or closed the window, just return.
            if (!vm.DialogResult.GetValueOrDefault()) return;

            // The modal dialog is shown before taking the lock, so the lock is never held while
            // waiting for the user.
            lock (this._unitsColl_LOCK) {

              // Copy the units selected in the list dialog into our collection.
              this.UnitsColl.RunBatchJob(() => {
                // Iterating the default view follows that view's current filter and sort, so units
                // filtered out of the list are not added even if selected. Copies are added so
                // edits here do not change the list dialog's units.
                foreach (XYUnits unit in CollectionViewSource.GetDefaultView(vm.UnitsColl))
                  if (unit.IsSelected) this.UnitsColl.Add(new XYUnits(unit));
              }); // END UnitsColl.RunBatchJob()
            } // END lock (_unitsColl_LOCK)                  
          },
          () => true, 
          true,
          true
          ); // END RelayCommand constructor
      return this._addFromListCmd;
      }
  } // END method AddFromListCmd --------------------------------------------------------------

} // END class XYUnitsViewModel
