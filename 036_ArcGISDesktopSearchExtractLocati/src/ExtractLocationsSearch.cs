using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
  #region F2CLInfo
  /// <summary>
  /// Wraps a feature layer so a list control can show it; ToString returns Name so an item template
  /// is not needed to display it.
  /// </summary>
  internal class F2CLInfo
  {
    public FeatureLayer Layer { get; private set; }

    /// <summary>
    /// List entry name will include layer name and if layer is selectable then count of features selected
    /// </summary>
    public string Name
    {
      get
      {
        // The suffix is added only when at least one feature is selected; a layer with zero
        // selected shows its bare name.
        return Layer.Name + ((0 < Layer.SelectionCount) ? " [" + ExtractLocationsRes.SelectedFeatures + "]" : "");
      }
    }

    public F2CLInfo(FeatureLayer layer)
    {
      Layer = layer;
    }

    public override string ToString()
    {
      return Name;
    }
  }
  #endregion F2CLInfo

  #region FieldMatchingVM
  /// <summary>
  /// View model for the view to match locator attributes to feature fields
  /// </summary>
  internal class FieldMatchingVM : PaneFlip_BaseVM
  {
    // Actions: NextAction invokes OK (ok and cancel handled within baseVM)
    private System.Action NextAction { get; set; }

    /// <summary>
    /// Created lazily in the OKCmd getter so the same command instance is returned on every
    /// binding.
    /// </summary>
    private RelayCommand _okCmd = null;

    /// <summary>
    /// An array where the number of elements in this array is the same number as the number of feature fields and each element's value corresponds to the index of the locator attribute that may match
    /// For each element, -1 means the corresponding feature field does not match any locator attribute
    /// </summary>
    public int[] LayerAttribToLXTAttrib { get; private set; }

    private ObservableCollection<string> _lxtAttribs = new ObservableCollection<string>();
    public ObservableCollection<string> LXTAttribs { get { return _lxtAttribs; } }

    private ObservableCollection<DisplayField> _fields = new ObservableCollection<DisplayField>();
    public ObservableCollection<DisplayField> Fields { get { return _fields; } }

    private int _col1_Width = 120;
    private int _col2_Width = 120;
    public int Col1_Width { get { return _col1_Width; } set { SetProperty(ref _col1_Width, value); } }
    public int Col2_Width { get { return _col2_Width; } set { SetProperty(ref _col2_Width, value); } }

    private RelayCommand _clearAllMatchesCmd = null;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="back">Action to invoke when user clicks Cancel</param>
    /// <param name="next">Action to invoke when user clicks OK</param>
    /// <param name="lxtAttribs">Array of locator attribute names</param>
    /// <param name="initialLayerAttToLXTAttrib">Array indicating which locator attribute, if any, corresponds to the layer field with the same index</param>
    public FieldMatchingVM(System.Action back, System.Action next, string[] lxtAttribs, Int32[] initialLayerAttToLXTAttrib, IReadOnlyList<Field> fieldList)
      : base(back)
    {
      NextAction = next;
      LayerAttribToLXTAttrib = initialLayerAttToLXTAttrib;

      // Slot 0 is always the no-match entry, so locator attribute i is at list position i + 1;
      // every MatchedIndex is shifted by one against LayerAttribToLXTAttrib.
      _lxtAttribs.Add(ExtractLocationsRes.NoMatch);
      if (null != lxtAttribs)
        foreach (var fld in lxtAttribs)
          _lxtAttribs.Add(fld);

      // A null field list leaves Fields empty, which keeps OKCmd disabled.
      if (null != fieldList)
      {
        for (int layerAttribInx = 0; layerAttribInx < fieldList.Count; ++layerAttribInx)
        {
          var fld = fieldList[layerAttribInx];
          var fldType = fld.FieldType;
          // Fields of any other type get no DisplayField, so their entries in
          // LayerAttribToLXTAttrib are never changed by OKCmd and keep their initial values.
          switch (fldType) // Only support these field types
          {
            case FieldType.SmallInteger:
            case FieldType.Integer:
            case FieldType.Double:
            case FieldType.Single:
            case FieldType.Date:
            case FieldType.String:
            case FieldType.OID:
            case FieldType.GUID:
            case FieldType.GlobalID:
            case FieldType.XML:
              // The original field index is stored because skipped field types make positions in
              // Fields differ from positions in fieldList.
              DisplayField df = new DisplayField(fieldList[layerAttribInx], layerAttribInx);
              // Assumes initialLayerAttToLXTAttrib has at least as many elements as fieldList; a
              // stored -1 becomes 0, which selects the no-match entry. For example, a stored 2
              // becomes 3, the third locator attribute.
              df.MatchedIndex = LayerAttribToLXTAttrib[layerAttribInx] + 1;
              _fields.Add(df);
              break;
          }
        }
      }
    }

    /// <summary>
    /// Field matching edits nothing until OK is pressed, so going back never needs confirmation.
    /// </summary>
    protected override bool confirmCancel()
    {
      return true;
    }

    /// <summary>
    /// Command to invoke the ok action and use it to copy the matching results back to the data object
    /// </summary>
    public System.Windows.Input.ICommand OKCmd
    {
      get
      {
        if (null == _okCmd)
          _okCmd = new RelayCommand(() =>
          {  // Push matching into data model
            // Writes through FieldsIndex so the array stays indexed by the layer's field order,
            // undoing the +1 shift: a MatchedIndex of 0 is stored as -1.
            for (int inx = 0; inx < _fields.Count; ++inx)
              LayerAttribToLXTAttrib[_fields[inx].FieldsIndex] = _fields[inx].MatchedIndex - 1; // minus one for the no match
                                                                                                // Go back to previous screen
            NextAction?.Invoke();
          }, () => { return ((null != LayerAttribToLXTAttrib) && (0 < _fields.Count)); });
        return _okCmd;
      }
    }

    /// <summary>
    /// Command to clear all the matches
    /// </summary>
    public System.Windows.Input.ICommand ClearAllMatchesCmd
    {
      get
      {
        if (null == _clearAllMatchesCmd)
          _clearAllMatchesCmd = new RelayCommand(() =>
          {  // Clear locator attributes
            // Zero is the no-match entry at the head of LXTAttribs.
            foreach (var @field in Fields)
              @field.MatchedIndex = 0;
          }, () =>
          {  // Enable only if any match not NoMatch
            // Returns false when Fields is empty or every field is already unmatched, disabling
            // the command.
            bool ret = false;
            foreach (var @field in Fields)
            {
              if (0 != @field.MatchedIndex)
              {
                ret = true;
                break;
              }
            }
            return ret;
          });
        return _clearAllMatchesCmd;
      }
    }
  }
  #endregion FieldMatchingVM

  #region FileEdit_VM
  /// <summary>
  /// Base class that contains common elements needed for both the address list and the table location list (or future lists)
  /// </summary>
  internal abstract class FileEdit_VMBase : ArcGIS.Desktop.Framework.Contracts.ViewModelBase
  {
    // Actions
    private System.Action<string> _newFileSaved;

    // Events
    private bool _hookedEvents = false;

    #region Constructor, Destructor and ConnectEvents
    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="newFileSaved">Action to invoke when a new file is saved</param>
    public FileEdit_VMBase(System.Action<string> newFileSaved)
    {
      // The callback receives the full path after a non-export save succeeds, so other objects can
      // follow the renamed file.
      _newFileSaved = newFileSaved;
      // Subscribed at construction so closing the application prompts about unsaved changes for
      // this list.
      ConnectEvents(true);
    }

    /// <summary>
    /// Make sure to clean up the events.
    /// </summary>
    ~FileEdit_VMBase()
    {
      // Finalizer cleanup only; callFinishEdit is the deterministic place where the subscription
      // is removed.
      ConnectEvents(false);
      if (null != _cps)
        _cps.Dispose();
    }

    /// <summary>
    /// Tie and untie events
    /// </summary>
    /// <param name="connect">If true, then tie events</param>
    private void ConnectEvents(bool connect)
    {
      if (connect)
      {  // Add events
        // The flag keeps repeated calls from subscribing twice or unsubscribing something never
        // subscribed.
        if (_hookedEvents)
          return;

        ApplicationClosingEvent.Subscribe(OnApplicationClosingAsync, false);
        _hookedEvents = true;
      }
      else
      {  // remove events
        if (!_hookedEvents)
          return;

        ApplicationClosingEvent.Unsubscribe(OnApplicationClosingAsync);
        _hookedEvents = false;
      }
    }

    private async System.Threading.Tasks.Task OnApplicationClosingAsync(System.ComponentModel.CancelEventArgs arg)
    {
      // Closing is canceled when the user cancels the save prompt or the save does not complete.
      arg.Cancel = !(await confirmCancelAsync());
    }
    #endregion Constructor, Destructor and ConnectEvents

    #region Properties
    protected string Filename { get; private set; }

    private bool _readOnly = false;
    public bool ReadOnly { get { return _readOnly; } private set { SetProperty(ref _readOnly, value); } }
    #endregion Properties

    #region Cancel Command Functions: confirmCancel, callFinishEdit *don't call base* and CancelCmd
    /// <summary>
    /// Result of asking the user whether to save changes
    /// </summary>
    protected enum SaveChangesEnum : int
    {
      DontSave = 0,
      Save = 1,
      Cancel = 2,
    }

    /// <summary>
    /// Methods for subclasses to implement for the cancel operation.
    /// </summary>
    protected abstract SaveChangesEnum saveChanges();
    protected abstract void finishEdit(object o);

    /// <summary>
    /// Derived classes need to supply the title used in the browser for save
    /// </summary>
    protected abstract string BrowseDialogTitle_Save { get; }

    /// <summary>
    /// Derived classes need to supply the title used in the browser for save-as
    /// </summary>
    protected abstract string BrowseDialogTitle_SaveAs { get; }

    /// <summary>
    /// Returns true if user confirms they are ok with canceling, e.g. losing data because of possibly unsaved changes
    /// </summary>
    protected async System.Threading.Tasks.Task<bool> confirmCancelAsync()
    {
      // Starting at Cancel means a clean list falls to the default branch and returns true without
      // prompting.
      SaveChangesEnum saveRet = SaveChangesEnum.Cancel;
      if (IsDirty)
      {
          saveRet = saveChanges();
          if (saveRet == SaveChangesEnum.Cancel)
          {
            return false;
          }
      }

      switch (saveRet)
      {
        case SaveChangesEnum.Save:
          // A read-only file cannot be overwritten, so Save is turned into a save-as browse.
          if (ReadOnly)
            // Read-only, so do a save-as here
            return await invokeSaveAsync(null, BrowseDialogTitle_SaveAs, false, null);
          else
            // Way to save changes to an existing file
            return await invokeSaveAsync(Filename, BrowseDialogTitle_Save, false, null);
        default:
          return true;
      }
    }

    /// <summary>
    /// Call finishEdit while making sure events are unsubscribed
    /// </summary>
    /// <param name="o">LXT Control Panel</param>
    protected void callFinishEdit(object o)
    {
      // Unsubscribing first keeps a closed editor from prompting again when the application
      // closes.
      ConnectEvents(false); // cannot hook any events after successfully calling confirmCancel
      finishEdit(o);
    }

    private RelayCommand _cancelCmd = null;

    /// <summary>
    /// Command to cancel
    /// </summary>
    public System.Windows.Input.ICommand CancelCmd
    {
      get
      {
        if (null == _cancelCmd)
          _cancelCmd = new RelayCommand(async (object o) =>
          {
            // finishEdit runs only after the user agrees to discard, or the save succeeds.
            if (await confirmCancelAsync())
              callFinishEdit(o);
              // Else we don't call finishEdit() as user wanted to stay and continue
          }, () =>
          {
            return true;
          });
        return _cancelCmd;
      }
    }
    #endregion Cancel Command Functions: confirmCancel, callFinishEdit *don't call base* and CancelCmd
    #region Display Name (Base) and List Label (Derived)

    private string _displayName = ExtractLocationsRes.NewFile;
    /// <summary>
    /// The name to label the save-as button and the open combobox button
    /// </summary>
    public string DisplayName { get { return _displayName; } protected set { SetProperty(ref _displayName, value); } }

    /// <summary>
    /// The label to use on the action list, describing the type of list (e.g. Address or Location)
    /// </summary>
    public abstract string ListLabel { get; }
    #endregion Display Name (Base) and List Label (Derived)

    #region IsDirty (Base) and Import And Export Commands (Derived)
    private bool _isDirty;
    /// <summary>
    /// Applicable to a dirty pool; the dirty state of the pool
    /// </summary>
    public bool IsDirty { get { return _isDirty; } protected set { SetProperty(ref _isDirty, value); } }

    #region Import Command
    /// <summary>
    /// Derived classes need to supply the title used in the browser for import
    /// </summary>
    protected abstract string BrowseDialogTitle_Import { get; }

    /// <summary>
    /// Derived classes need to supply the title used in the browser for export
    /// </summary>
    protected abstract string BrowseDialogTitle_Export { get; }

    /// <summary>
    /// Derived classes need to supply the name used in the filter so that only the desired files show when the user goes
    /// to import or saves to a different name
    /// </summary>
    protected abstract string BrowseDialogFilterName { get; }

    /// <summary>
    /// Derived classes need to supply the extension name, including the ., e.g. .txt
    /// </summary>
    protected abstract string RequiredExtension { get; }


    protected abstract int readFile(string fullPath, bool readOnly, bool fromImport);

    private RelayCommand _importCmd = null;

    /// <summary>
    /// Command to import a list from any file, processing some of its contents based on content and any import filter settings.
    /// </summary>
    public System.Windows.Input.ICommand ImportCmd
    {
      get
      {
        if (null == _importCmd)
          _importCmd = new RelayCommand(async () =>
          {
            // Get file name from browser
            var paths = Utils.browseForFilesFolders(BrowseDialogTitle_Import, BrowseDialogFilterName, null, false, RequiredExtension, /* returnSelectedFiles: */ true);

            // An empty selection, such as a dismissed browse dialog, leaves the list untouched.
            if (0 < paths.Count)
            {
              // Each long operation gets a fresh progressor source; the previous one is disposed
              // so that throwIfCanceled checks the current operation.
              if (null != _cps)
                _cps.Dispose();
              _cps = new CancelableProgressorSource(ExtractLocationsRes.OpeningFile, ExtractLocationsRes.Cancel, /* verboseStatus = */ true);
              _tif = new Utils.ThrowIfCancelled(_cps);
              // Call parse utility
              await QueuedTask.Run(() =>
              {
                // Imported files are read with readOnly true and fromImport true, and the current
                // Filename is not changed.
                foreach (var path in paths)
                  readFile(path, true, true);
              }, _cps.Progressor);
            }
          }, () => { return true; /* always available */ });
        return _importCmd;
      }
    }
    #endregion Import Command

    #region Export Command
    /// <summary>
    /// Derived classes need to supply the method to check if should be able to export
    /// </summary>
    protected abstract bool canExport();

    private RelayCommand _exportCmd = null;

    /// <summary>
    /// Command to export currently selected items in the list to another file
    /// </summary>
    public System.Windows.Input.ICommand ExportCmd
    {
      get
      {
        if (null == _exportCmd)
          _exportCmd = new RelayCommand(async (object o) =>
          {
            // Invoke the save
            await invokeSaveAsync(null, BrowseDialogTitle_Export, true, o);
          }, () =>
          {
            return canExport();
          });
        return _exportCmd;
      }
    }
    #endregion Export Command
    #endregion IsDirty (Base) and Import And Export Commands (Derived)
    #region List Commands (NewCmd, EditSelectedCmd and DeleteSelectedCmd)
    /// <summary>
    /// Command to create a new file
    /// </summary>
    public abstract System.Windows.Input.ICommand NewCmd { get; }

    /// <summary>
    /// Command to edit the currently selected item
    /// </summary>
    public abstract System.Windows.Input.ICommand EditSelectedCmd { get; }

    /// <summary>
    /// Command to delete the currently selected item
    /// </summary>
    public abstract System.Windows.Input.ICommand DeleteSelectedCmd { get; }
    #endregion List Commands (NewCmd, EditSelectedCmd and DeleteSelectedCmd)

    #region SaveCmd, SaveAsCmd and invokeSaveAsync
    protected abstract bool confirmSave(bool selectedItemsOnly);

    protected abstract int writeFile(string fullPath, bool selectedItemsOnly);

    private RelayCommand _saveCmd = null;

    private RelayCommand _saveAsCmd = null;

    private async System.Threading.Tasks.Task<bool> invokeSaveAsync(string saveName, string browseDialogTitle, bool selectedItemsOnly, object o)
    {
      try
      {
        // Confirm save if required
        if (!confirmSave(selectedItemsOnly))
          return false;

        // An empty saveName means save-as or export, so a target is chosen in the browse dialog;
        // cancelling it returns false.
        bool saveAs = string.IsNullOrEmpty(saveName);
        // saveName will not be null if passed to this function from save On already existing file
        // saveName will be null if in save as or no file and esc'd on save
        // saveName will be null if in export
        if (saveAs)
        { // User escape or saving to none read-only? then user to browse to a save name
          // Cancelling this dialog returns false, so a caller such as confirmCancelAsync keeps the
          // editor open.
          saveName = Utils.browseToSaveFile(browseDialogTitle, BrowseDialogFilterName, null, RequiredExtension); // Shows dialog
          if (string.IsNullOrEmpty(saveName))
            return false;
        }
        // Keep trying until give up or success
        while (0 != await writeFileAsync(saveName, selectedItemsOnly))
        {
          // Pause and ask if want to try again...
          if (MessageBoxResult.Yes == ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ExtractLocationsRes.SaveAgainMessage, ExtractLocationsRes.SaveAgainTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
          { // Save to another file (aka save-as)
            // After a failed write and a Yes answer the user picks another path; cancelling the
            // browse returns false.
            saveName = Utils.browseToSaveFile(browseDialogTitle, BrowseDialogFilterName, null, RequiredExtension); // Shows dialog
            if (string.IsNullOrEmpty(saveName))
              return false;
          }
          else
            return false;
        }
        // If we are doing an export, then don't change anything about the currently open file, otherwise set the current open filename to the requested save name.
        if (!selectedItemsOnly)
        {
          // The list box will auto-update to the new name.
          setFilename(saveName, false);
          // Inform other objects of file name changes
          _newFileSaved?.Invoke(saveName);
        }
        // If writeFileAsync is successful then finish save
        finishSave(o);
        // Reached only after a successful write; a No answer to the retry prompt returns false.
        return true;
      }
      catch
      {
        // Any exception, including a cancellation from the progressor, is reported to the caller
        // only as false.
        return false;
      }
    }

    // Derived classes may optionally override this to perform some action after the item is saved.
    protected virtual void finishSave(object o)
    {
      // By default a completed save also closes the editor through callFinishEdit.
      callFinishEdit(o);
    }

    /// <summary>
    /// Command to save an existing list, or if readOnly, to save-as
    /// </summary>
    public System.Windows.Input.ICommand SaveCmd
    {
      get
      {
        if (null == _saveCmd)
          _saveCmd = new RelayCommand(async (object o) =>
          {
            await invokeSaveAsync(Filename, BrowseDialogTitle_Save, false, o);
          }, () =>
          {
            // Save is disabled for read-only lists; save-as stays available.
            return (!ReadOnly);
          });
        return _saveCmd;
      }
    }

    /// <summary>
    /// Command to save-as from current record pool or read-only list to a new full rewrite of the specified list
    /// </summary>
    public System.Windows.Input.ICommand SaveAsCmd
    {
      get
      {
        if (null == _saveAsCmd)
          _saveAsCmd = new RelayCommand(async (object o) =>
          {
            await invokeSaveAsync(null, BrowseDialogTitle_SaveAs, false, o);
          }, () =>
          {
            return true;
          });
        return _saveAsCmd;
      }
    }
    #endregion SaveCmd, SaveAsCmd and invokeSaveAsync

    #region setEditFileAsync

    private void setFilename(string fullPath, bool readOnly)
    {
      ReadOnly = readOnly;
      Filename = fullPath;
      // Falls back to the full path when the path cannot be parsed into a file name.
      try { DisplayName = Path.GetFileNameWithoutExtension(fullPath); }
      catch { DisplayName = Filename; }
    }

    private Utils.ThrowIfCancelled _tif = null;

    /// <summary>
    /// Derived readFile and writeFile call this inside the queued task so a user cancel can stop a
    /// long read or write.
    /// </summary>
    protected void throwIfCanceled()
    {
      _tif?.throwIfCanceled();
    }

    // Use _cps to cancel any lengthy operation
    private CancelableProgressorSource _cps = null;

    /// <summary>
    /// Set the file to open on the next read operation.
    /// </summary>
    /// <param name="fullPath">Full path pointer to a file that can be used to initialize.</param>
    /// <param name="readOnly">Set to true if the list is read only.</param>
    /// <returns>True if read</returns>
    public Task<bool> SetEditFileAsync(string fullPath, bool readOnly = false)
    {
      // The previous progressor source is disposed before a new one is made, so only one is live
      // at a time.
      if (null != _cps)
        _cps.Dispose();
      _cps = new CancelableProgressorSource(ExtractLocationsRes.OpeningFile, ExtractLocationsRes.Cancel, /* verboseStatus = */ true);
      _tif = new Utils.ThrowIfCancelled(_cps);
      return QueuedTask.Run(async () =>
      {
        // Runs on the queued task, so the unsaved-changes prompt and any save are reached from
        // that thread.
        if (!await confirmCancelAsync())
          return false;
        // Read the file
        var state = readFile(fullPath, readOnly, false);
        // Any nonzero state from readFile counts as failure, and the filename is left as it was.
        if (0 != state)
          return false;
        // Otherwise save off file name
        setFilename(fullPath, readOnly);
        return true;
      }, _cps.Progressor);
    }
    #endregion setEditFileAsync 
    /// <summary>
    /// Returns the writeFile status: zero is success, and anything else triggers the retry prompt.
    /// </summary>
    private Task<int> writeFileAsync(string fullPath, bool selectedItemsOnly)
    {
      if (null != _cps)
        _cps.Dispose();
      _cps = new CancelableProgressorSource(ExtractLocationsRes.SavingFile, ExtractLocationsRes.Cancel, /* verboseStatus = */ true);
      _tif = new Utils.ThrowIfCancelled(_cps);
      return QueuedTask.Run(() =>
      {
        return writeFile(fullPath, selectedItemsOnly);
      }, _cps.Progressor);
    }
  }
  #endregion FileEdit_VM

  #region TuningAndExplore_VMBase
  /// <summary>
  /// Base class for pane flip view models that edit a file
  /// </summary>
  internal abstract class PaneFlip_FileEdit_VMBase : PaneFlip_BaseVM
  {
    /// <summary>
    /// Synchronous counterpart of FileEdit_VMBase for pane flip views: no progressor, no
    /// closing-event hook.
    /// </summary>
    public PaneFlip_FileEdit_VMBase(System.Action back)
      : base(back)
    {
    }
    #region Properties
    protected string Filename { get; private set; }

    /// <summary>
    /// Unlike FileEdit_VMBase, this setter raises no change notification.
    /// </summary>
    public bool ReadOnly { get; private set; }
    #endregion Properties

    #region Display Name (Base) and List Label (Derived)
    private string _displayName = ExtractLocationsRes.NewFile;

    /// <summary>
    /// The name to label the save-as button and the open combobox button
    /// </summary>
    public string DisplayName { get { return _displayName; } protected set { SetProperty(ref _displayName, value); } }

    /// <summary>
    /// The label to use on the action list, describing the type of list (e.g. Address or Location)
    /// </summary>
    public abstract string ListLabel { get; }
    #endregion Display Name (Base) and List Label (Derived)

    #region IsDirty (Base) and Import And Export Commands (Derived)
    private bool _isDirty;
    /// <summary>
    /// Applicable to a dirty pool; the dirty state of the pool
    /// </summary>
    public bool IsDirty { get { return _isDirty; } protected set { SetProperty(ref _isDirty, value); } }

    #region Import Command
    /// <summary>
    /// Derived classes need to supply the title used in the browser for import
    /// </summary>
    protected abstract string BrowseDialogTitle_Import { get; }

    /// <summary>
    /// Derived classes need to supply the title used in the browser for export
    /// </summary>
    protected abstract string BrowseDialogTitle_Export { get; }

    /// <summary>
    /// Derived classes need to supply the name used in the filter so that only the desired files show when the user goes
    /// to import or saves to a different name
    /// </summary>
    protected abstract string BrowseDialogFilterName { get; }

    /// <summary>
    /// Derived classes need to supply the extension name, including the ., e.g. .txt
    /// </summary>
    protected abstract string RequiredExtension { get; }

    protected abstract int readFile(string fullPath, bool readOnly, bool fromImport);

    private RelayCommand _importCmd = null;

    /// <summary>
    /// Command to import a list from any file, processing some of its contents based on content and any import filter settings.
    /// </summary>
    public System.Windows.Input.ICommand ImportCmd
    {
      get
      {
        if (null == _importCmd)
          _importCmd = new RelayCommand(() =>
          {
                          // Get file name from browser
                          var paths = Utils.browseForFilesFolders(BrowseDialogTitle_Import, BrowseDialogFilterName, null, false, RequiredExtension, /* returnSelectedFiles: */ true);
              // Call parse utility
              if (0 < paths.Count)
                foreach (var path in paths)
                  readFile(path, true, true);

          }, () => { return true; /* always available */ });
        return _importCmd;
      }
    }
    #endregion Import Command

    #region Export Command
    /// <summary>
    /// Derived classes need to supply the method to check if should be able to export
    /// </summary>
    protected abstract bool canExport();

    private RelayCommand _exportCmd = null;

    /// <summary>
    /// Command to export currently selected items in the list to another file
    /// </summary>
    public System.Windows.Input.ICommand ExportCmd
    {
      get
      {
        if (null == _exportCmd)
          _exportCmd = new RelayCommand(() =>
          {
            // Invoke the save
            invokeSave(null, BrowseDialogTitle_Export, true);
          }, () =>
          {
            return canExport();
          });
        return _exportCmd;
      }
    }
    #endregion Export Command
    #endregion IsDirty (Base) and Import And Export Commands (Derived)

    #region List Commands (NewCmd, EditSelectedCmd and DeleteSelectedCmd)
    /// <summary>
    /// Command to create a new file
    /// </summary>
    public abstract System.Windows.Input.ICommand NewCmd { get; }

    /// <summary>
    /// Command to edit the currently selected item
    /// </summary>
    public abstract System.Windows.Input.ICommand EditSelectedCmd { get; }

    /// <summary>
    /// Command to delete the currently selected item
    /// </summary>
    public abstract System.Windows.Input.ICommand DeleteSelectedCmd { get; }
    #endregion List Commands (NewCmd, EditSelectedCmd and DeleteSelectedCmd)

    #region SaveCmd, SaveAsCmd and invokeSaveAsync

    protected abstract int writeFile(string fullPath, bool selectedItemsOnly);

    private RelayCommand _saveCmd = null;

    private RelayCommand _saveAsCmd = null;

    private void invokeSave(string saveName, string browseDialogTitle, bool selectedItemsOnly)
    {
      if (string.IsNullOrEmpty(saveName))
      { // User escape or saving to none read-only? then user to browse to a save name
        saveName = Utils.browseToSaveFile(browseDialogTitle, BrowseDialogFilterName, null, RequiredExtension); // Shows dialog
        if (string.IsNullOrEmpty(saveName))
          return;
      }
      // Keep trying until give up or success
      while (0 != writeFile(saveName, selectedItemsOnly))
      {
        // Pause and ask if want to try again...
        if (MessageBoxResult.Yes == ArcGIS.Desktop.Internal.Framework.DialogManager.ShowMessageBox(ExtractLocationsRes.SaveAgainMessage, ExtractLocationsRes.SaveAgainTitle, MessageBoxButton.YesNo, MessageBoxImage.Question))
        { // Save to another file (aka save-as)
          saveName = Utils.browseToSaveFile(browseDialogTitle, BrowseDialogFilterName, null, RequiredExtension); // Shows dialog
          if (string.IsNullOrEmpty(saveName))
            return;
        }
        else
          return;
      }
      // Reached only after a successful write; every give-up path returns before going back.
      BackAction?.Invoke();
    }

    /// <summary>
    /// Command to save an existing list, or if readOnly, to save-as
    /// </summary>
    public System.Windows.Input.ICommand SaveCmd
    {
      get
      {
        if (null == _saveCmd)
          _saveCmd = new RelayCommand(() =>
          {
            // The dialog title comes from the fixed Save resource and not from
            // BrowseDialogTitle_Save.
            invokeSave(Filename, ExtractLocationsRes.Save, false);
          }, () =>
          {
            // Save needs unsaved changes and a writable file.
            return ((IsDirty) && (!ReadOnly));
          });
        return _saveCmd;
      }
    }

    /// <summary>
    /// Command to save-as from current record pool or read-only list to a new full rewrite of the specified list
    /// </summary>
    public System.Windows.Input.ICommand SaveAsCmd
    {
      get
      {
        if (null == _saveAsCmd)
          _saveAsCmd = new RelayCommand(() =>
          {
            invokeSave(null, ExtractLocationsRes.SaveAs, false);
          }, () =>
          {
            // Save-as is enabled only when there are unsaved changes, even for a read-only list.
            return (IsDirty);
          });
        return _saveAsCmd;
      }
    }
    #endregion SaveCmd, SaveAsCmd and invokeSaveAs

    #region SetEditFile
    /// <summary>
    /// Set the file to open on the next read operation.
    /// </summary>
    /// <param name="fullPath">Full path pointer to a file that can be used to initialize.</param>
    /// <param name="readOnly">Set to true if the list is read only.</param>
    /// <returns>True if read</returns>
    public bool SetEditFile(string fullPath, bool readOnly = false)
    {
      // Uses the pane's confirmCancel, so a derived class decides whether unsaved changes block
      // loading.
      if (!confirmCancel())
        return false;
      // Read the file
      var state = readFile(fullPath, readOnly, false);
      // On failure the previous Filename, ReadOnly and DisplayName are kept.
      if (0 != state)
        return false;

      // Otherwise save off file name
      ReadOnly = readOnly;
      Filename = fullPath;
      try { DisplayName = Path.GetFileNameWithoutExtension(fullPath); }
      catch { DisplayName = Filename; }

      return true;
    }
    #endregion SetEditFile 
  }
  #endregion PaneFlip_FileEdit_VMBase
}
