/*
 * Edits a list of custom attributes, each holding its own list of keyword captures, and loads and
 * saves them as ".lxtca" files through the base class's save, open and import flow. readFile and
 * writeFile pass the whole collection through CustomAttribute's stream helpers and keep a writable
 * FileStream open on the current file between saves. Edits are made on working instances in
 * CABeingEdited and KCBeingEdited while the original item is flagged IsEditing. The save commands
 * then put the working instance in place of the flagged item, or append it when no item is
 * flagged. One lock guards the attribute collection and is also registered with WPF binding, and
 * drag and drop reorders, copies or imports files into the lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Data;

using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.DragDrop;
using FrameworkApplication = ArcGIS.Desktop.Framework.FrameworkApplication;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
	/// <summary>
	/// One object implements the window, selection, double-click, file-drop and drag/drop
	/// interfaces, so all of those callbacks reach the same collection and edit state.
	/// </summary>
	internal class EditCustomAttributesViewModel : FileEdit_VMBase, IItemSelectionVM, IWindowVM, IItemDoubleClickedVM, IFilesDroppedVM, IDragSource, IDropTarget
	{
		private FileStream          _fs = null;
		/// <summary>
		/// Assigning a different stream disposes the one held before, and assigning null closes the
		/// current file. Assigning the stream already held does nothing, so a reused stream is not
		/// disposed while it is still in use.
		/// </summary>
		private FileStream          _fileStream { get { return _fs; } set { if (value == _fs) return; if (_fs != null) { _fs.Dispose(); } _fs = value; } }
		public ObservableCollection<CustomAttribute>   CustomAttributesColl { get; } = new ObservableCollection<CustomAttribute>();
		/// <summary>
		/// The same lock is taken by readFile, writeFile, the attribute commands, drag/drop and WPF
		/// binding. That lets the attribute collection change without conflicting with the view
		/// reading it.
		/// </summary>
		private object              _customAttributesColl_LOCK                  = new object();
		/// <summary>
		/// Marks the cached selected-attribute count as stale. It starts true so that the first
		/// query counts.
		/// </summary>
		private bool                _updateCount                                = true;

		public EditCustomAttributesViewModel(Action<string> newFileSaved) : base(newFileSaved)
		{
			// Keeps the working attribute's UniqueNames list in step with every add, remove or
			// replace in the collection.
			CustomAttributesColl.CollectionChanged          += CustomAttributesColl_CollectionChanged;
			// Sets up an empty working attribute, so CABeingEdited is never null once construction
			// finishes.
			resetCABeingEdited();
			// WPF takes this lock whenever it reads the collection for binding, so changes made
			// under the lock from a non-UI thread are safe for the bound list.
			BindingOperations.EnableCollectionSynchronization(CustomAttributesColl, _customAttributesColl_LOCK);
		}
		~EditCustomAttributesViewModel()
		{
			// Drops any open file and the dirty flag if the object is collected without editing
			// having been finished.
			cleanup();
		}
		private void cleanup()
		{
			// IsDirty is cleared first. Setting _fileStream to null then disposes the held stream
			// through its setter.
			IsDirty       = false;
			_fileStream   = null;
		}
		protected override string       BrowseDialogTitle_Save              { get { return ExtractLocationsRes.SaveLocateXTCustomAttributesFile;    } }
		protected override string       BrowseDialogTitle_SaveAs            { get { return ExtractLocationsRes.SaveAsLocateXTCustomAttributesFile;  } }
		protected override string       BrowseDialogTitle_Export            { get { return ExtractLocationsRes.ExportLocateXTCustomAttributesFile;  } }
		protected override string       BrowseDialogTitle_Import            { get { return ExtractLocationsRes.ImportLocateXTCustomAttributesFile;  } }
		protected override string       BrowseDialogFilterName              { get { return ExtractLocationsRes.LocateXTCustomAttributesFile;        } }

		/// <summary>
		/// The file extension the base class uses for this editor's files; drag/drop filters
		/// dropped files on the same ".lxtca" value.
		/// </summary>
		protected override string       RequiredExtension                   { get { return @".lxtca"; } }

		public override string          ListLabel                           { get { return ExtractLocationsRes.Attributes; } }

		protected override bool         canExport()
		{
			// Export is available only while at least one attribute is selected.
			return HasAnySelected();
		}
		protected override bool confirmSave(bool selectedItemsOnly)
		{
			return true;
		}
		protected override SaveChangesEnum   saveChanges()
		{
			// Yes maps to Save and No to DontSave. Any other result, including Cancel or closing
			// the box, maps to Cancel.
			MessageBoxResult result = DialogManager.ShowMessageBox(ExtractLocationsRes.SaveChangesMessage, ExtractLocationsRes.SaveChangesTitle,
																	MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
			if (MessageBoxResult.Yes == result)
				return SaveChangesEnum.Save;
			else if (MessageBoxResult.No == result)
				return SaveChangesEnum.DontSave;
			else
				return SaveChangesEnum.Cancel;
		}
		protected override void finishEdit(object o)
		{
			// When o is not a Window, for example the null passed from WindowClosed, the file is
			// released and nothing is closed.
			cleanup();
			(o as Window)?.Close();
		}
		protected override void finishSave(object o)
		{
		}
		public async Task<bool> CancelWindowClosingAsync()
		{
			// Returns true, meaning keep the window open, when confirmCancelAsync reports that
			// closing should not go ahead.
			return !(await confirmCancelAsync());
		}
		public void WindowClosed()
		{
			// The window is already closed, so null is passed and finishEdit only cleans up.
			callFinishEdit(null);
		}
		/// <summary>
		/// Returns 0 when the stream helper returned 0. It returns 1 when the helper or the file
		/// failed but at least one item was added, and -1 otherwise. An import appends to the
		/// current list and reads the file read-only. A normal open clears the list first and keeps
		/// the file open for writing. Example: with 3 items, an import that adds 2 leaves oldCount
		/// 3 and Count 5, flags items 3 and 4 dirty, and sets IsDirty.
		/// </summary>
		protected override int readFile(string fullPath, bool readOnly, bool fromImport)
		{
			lock (_customAttributesColl_LOCK)
			{
				// A null or empty path returns -1 before anything is cleared, so the list stays as
				// it was.
				if (String.IsNullOrEmpty(fullPath))
					return -1;
				if (fromImport)
					readOnly     = true;
				else
				{
					CustomAttributesColl.Clear();
				}
				// Taken after the Clear, so oldCount is 0 for a normal open and the current size
				// for an import.
				int         oldCount = CustomAttributesColl.Count;

				FileStream  f = null;
				try
				{
					// A read-only open shares ReadWrite, so a file that another process has open
					// for writing can still be read. A writable open shares only Read, which keeps
					// other writers out while the file is held.
					f = new FileStream(fullPath, FileMode.Open, (readOnly) ? FileAccess.Read : FileAccess.ReadWrite, 
																(readOnly) ? FileShare.ReadWrite : FileShare.Read, 4096, FileOptions.SequentialScan);
					// The third argument is true only when the stream will be kept as the open
					// file.
					int     resp    = CustomAttribute.SetCustomAttributeCollFromStream(f, 4096, !readOnly, CustomAttributesColl);
					// A read-only stream is no longer needed after parsing. A writable one becomes
					// _fileStream, which disposes any stream held before.
					if (readOnly)
						f.Dispose();
					else
						_fileStream = f;
					if (fromImport)
					{
						// Only the items appended by this import are flagged dirty; existing items
						// keep their flags.
						for (int i = oldCount; i < CustomAttributesColl.Count; i++)
							CustomAttributesColl[i].IsDirty      = true;
					}
					if (fromImport && (oldCount < CustomAttributesColl.Count))
						IsDirty             = true;

					// Rebuilds the empty working attribute so its UniqueNames includes the names
					// just loaded.
					if (oldCount < CustomAttributesColl.Count)
						resetCABeingEdited();
					// Example: the helper fails after adding 2 items to an empty list, so the
					// result is 1. If it fails before adding anything, the result is -1.
					return (resp == 0) ? 0 : (oldCount < CustomAttributesColl.Count) ? 1 : -1;
				}
				catch (Exception)
				{
					// The stream opened here is disposed. Items added before the failure stay in
					// the list and count toward the result.
					if (f != null)
						f.Dispose();
					return (oldCount < CustomAttributesColl.Count) ? 1 : -1;
				}
			}
		}
		/// <summary>
		/// Returns the stream helper's result, or -1 on any exception. A full save reuses the held
		/// stream when the path matches and replaces the held stream after success. Saving only
		/// selected items, which is the export case, always writes through a separate stream that
		/// is disposed afterwards.
		/// </summary>
		protected override int writeFile(string fullPath, bool selectedItemsOnly)
		{
			FileStream  f = null;
			try
			{
				// Pending edits are committed before a full save. The keyword goes first because
				// SaveKeywordCmd adds it to CABeingEdited's keyword list, and SaveAttributeCmd
				// then puts CABeingEdited, keywords included, into the collection.
				if (!selectedItemsOnly)
				{
					if (SaveKeywordCmd.CanExecute(null))
						SaveKeywordCmd.Execute(null);
					if (SaveAttributeCmd.CanExecute(null))
						SaveAttributeCmd.Execute(null);
				}
				// The path is compared ignoring case, so saving to the open file under different
				// letter case reuses its stream instead of opening a second one.
				if (!selectedItemsOnly && (_fileStream != null) && (String.Compare(_fileStream.Name, fullPath, StringComparison.OrdinalIgnoreCase) == 0))
					f           = _fileStream;
				else
					f           = new FileStream(fullPath, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read, 4096, FileOptions.SequentialScan);
				// Truncates before writing, so a shorter new content leaves no old bytes at the
				// end of the file.
				f.SetLength(0);
				int         resp    = -1;
				lock (_customAttributesColl_LOCK)
				{
					resp        = CustomAttribute.PutCustomAttributeCollToStream(f, 4096, !selectedItemsOnly, CustomAttributesColl, selectedItemsOnly);
					// Only a successful full save clears the dirty flags and makes this stream the
					// open file. Setting f to null keeps finally from disposing it.
					if (!selectedItemsOnly && (resp == 0))
					{
						IsDirty         = false;
						for (int i = 0; i < CustomAttributesColl.Count; i++)
							CustomAttributesColl[i].IsDirty  = false;
						_fileStream     = f;
						f               = null;
					}
				}
				// A reused open stream whose write failed is not disposed, so the file stays held.
				if (f == _fileStream)
					f           = null;
				return resp;
			}
			catch (Exception)
			{
				// The held stream is not disposed on an exception either; only a stream opened by
				// this call is.
				if (f == _fileStream)
					f           = null;
				return -1;
			}
			finally
			{
				// Disposes streams that were not kept, such as exports and failed saves to a new
				// path.
				if (f != null)
					f.Dispose();
			}
		}
		/// <summary>
		/// Changing an attribute's selection marks the cached count stale. Keyword selection needs
		/// no flag because keyword counts are recomputed on every call.
		/// </summary>
		public void SetItemSelection(object o, bool selected)
		{
			CustomAttribute ca = o as CustomAttribute;
			if (ca != null)
			{
				ca.IsSelected   = selected;
				_updateCount    = true;
				return;
			}
			KeywordCapture kc = o as KeywordCapture;
			if (kc != null)
				kc.IsSelected   = selected;
		}
		/// <summary>
		/// Recomputes the names the working attribute may not reuse. The item flagged IsEditing is
		/// left out, so the attribute being edited may keep its own name.
		/// </summary>
		private void    CustomAttributesColl_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (CABeingEdited != null)
				CABeingEdited.UniqueNames = (from catt in CustomAttributesColl where !catt.IsEditing select catt.GisAttributeName).ToList();
		} 

		private RelayCommand _newCmd;
		/// <summary>
		/// When the working attribute has valid unsaved changes, the user is asked whether to keep
		/// them. Yes saves and No discards, and both then reset to an empty form through
		/// CancelAttributeCmd, while Cancel leaves everything as it is. When an existing item is
		/// open with nothing to save, it is simply cancelled. Otherwise the form is already empty
		/// and a hint to fill it in is shown.
		/// </summary>
		public override ICommand NewCmd
		{
			get
			{
				if (_newCmd == null)
					_newCmd                 = new RelayCommand(() => 
                                            {
                                                if (SaveAttributeCmd.CanExecute(null))
                                                {
                                                    MessageBoxResult result = DialogManager.ShowMessageBox(ExtractLocationsRes.SaveAttributeChangesMessage, ExtractLocationsRes.SaveAttributeChangesTitle,
                                                                                                            MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                                    if (MessageBoxResult.Yes == result)
                                                        SaveAttributeCmd.Execute(null);
                                                    else if (MessageBoxResult.Cancel == result)
                                                        return;
                                                    CancelAttributeCmd.Execute(null);
                                                }
                                                else if (CABeingEdited?.IsEditing == true)
                                                    CancelAttributeCmd.Execute(null);
                                                else
                                                    DialogManager.ShowMessageBox(ExtractLocationsRes.AttributeFillInFormMessage, ExtractLocationsRes.AttributeFillInFormTitle, MessageBoxButton.OK, MessageBoxImage.Question);
                                            }, 
                                            () => { return true; }, true, true);
				return _newCmd;
			}
		}

		private RelayCommand _editSelectedCmd;
		/// <summary>
		/// Enabled only when exactly one attribute is selected. The backward scan then finds that
		/// single item and opens it for editing.
		/// </summary>
		public override ICommand EditSelectedCmd
		{
			get
			{
				if (_editSelectedCmd == null)
					_editSelectedCmd        = new RelayCommand(() => 
                                            {
                                                lock (_customAttributesColl_LOCK)
                                                {
                                                    for (int i = CustomAttributesColl.Count - 1; 0 <= i; i--)
                                                    {
                                                        if (CustomAttributesColl[i].IsSelected)
                                                        {
                                                            doCAEdit(CustomAttributesColl[i]);
                                                            return;
                                                        }                                                   
                                                    }
                                                }
                                            }, 
                                            () => { return (1 == SelectedCount()); }, true, true);
				return _editSelectedCmd;
			}
		}
		private RelayCommand _editSelectedKeywordCmd;
		/// <summary>
		/// The keyword version scans CABeingEdited's keyword list and is enabled only when exactly
		/// one keyword there is selected.
		/// </summary>
		public ICommand EditSelectedKeywordCmd
		{
			get
			{
				if (_editSelectedKeywordCmd == null)
					_editSelectedKeywordCmd = new RelayCommand(() => 
															{
                                                                for (int i = CABeingEdited.KeywordCaptureColl.Count - 1; 0 <= i; i--)
                                                                {
                                                                    if (CABeingEdited.KeywordCaptureColl[i].IsSelected)
                                                                    {
                                                                        doKCEdit(CABeingEdited.KeywordCaptureColl[i]);
                                                                        return;
                                                                    }
                                                                }
                                                            },
															() => { return (1 == SelectedKeywordsCount()); }, true, true);
				return _editSelectedKeywordCmd;
			}
		}
		private RelayCommand _editAttributeCmd;
		/// <summary>
		/// Edits the attribute passed as the command parameter rather than the current selection.
		/// </summary>
		public ICommand EditAttributeCmd
		{
			get
			{
				if (_editAttributeCmd == null)
					_editAttributeCmd       = new RelayCommand((o) => { doCAEdit(o as CustomAttribute); }, 
															() => { return true; }, true, true);
				return _editAttributeCmd;
			}
		}
		private RelayCommand _newKeywordCmd;
		/// <summary>
		/// Follows the same three cases as NewCmd, using the keyword save and cancel commands and
		/// KCBeingEdited.
		/// </summary>
		public ICommand NewKeywordCmd
		{
			get
			{
				if (_newKeywordCmd == null)
					_newKeywordCmd          = new RelayCommand(() => 
															{
                                                                if (SaveKeywordCmd.CanExecute(null))
                                                                {
                                                                    MessageBoxResult result = DialogManager.ShowMessageBox(ExtractLocationsRes.SaveKeywordChangesMessage, ExtractLocationsRes.SaveKeywordChangesTitle,
                                                                                                                            MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
                                                                    if (MessageBoxResult.Yes == result)
                                                                        SaveKeywordCmd.Execute(null);
                                                                    else if (MessageBoxResult.Cancel == result)
                                                                        return;
                                                                    CancelKeywordCmd.Execute(null);
                                                                }
                                                                else if (KCBeingEdited?.IsEditing == true)
                                                                    CancelKeywordCmd.Execute(null);
                                                                else
                                                                    DialogManager.ShowMessageBox(ExtractLocationsRes.KeywordFillInFormMessage, ExtractLocationsRes.KeywordFillInFormTitle, MessageBoxButton.OK, MessageBoxImage.Question);
                                                            }, 
															() => { return true; }, true, true);
				return _newKeywordCmd;
			}
		}
		private RelayCommand _editKeywordCmd;
		public ICommand EditKeywordCmd
		{
			get
			{
				if (_editKeywordCmd == null)
					_editKeywordCmd         = new RelayCommand((o) => { doKCEdit(o as KeywordCapture); }, 
															() => { return true; }, true, true);
				return _editKeywordCmd;
			}
		}
		private CustomAttribute                 _caBeingEdited                              = null;
		/// <summary>
		/// The working attribute that the form binds to. SetProperty raises change notification so
		/// the form follows each replacement.
		/// </summary>
		public CustomAttribute                  CABeingEdited                               { get { return _caBeingEdited; } set { SetProperty(ref _caBeingEdited, value, () => CABeingEdited); } }
		private KeywordCapture                  _kcBeingEdited                              = null;
		public KeywordCapture                   KCBeingEdited                               { get { return _kcBeingEdited; } set { SetProperty(ref _kcBeingEdited, value, () => KCBeingEdited); } }

        /// <summary>
        /// Routes a double-clicked attribute or keyword to its edit method; other objects are
        /// ignored.
        /// </summary>
        public void ItemDoubleClicked(object o)
        {
            if (o is CustomAttribute)
                doCAEdit(o as CustomAttribute);
            else if (o is KeywordCapture)
                doKCEdit(o as KeywordCapture);
        }
		/// <summary>
		/// Clears every IsEditing flag, so that after doCAEdit exactly one list item is flagged.
		/// </summary>
		private void    clearAllCAEdits()
		{
			foreach (var catt in CustomAttributesColl)
				catt.IsEditing          = false;
		}
		/// <summary>
		/// Order matters. The original is flagged before UniqueNames is built so that its own name
		/// is excluded. Example: with names A, B and C and B being edited, UniqueNames is [A, C],
		/// so B may keep its name. Later changes are made on the working instance, not on the item
		/// in the list.
		/// </summary>
		private void    doCAEdit(CustomAttribute ca)
		{
			resetKCBeingEdited();
			clearAllCAEdits();
			ca.IsEditing            = true;
			CABeingEdited           = new CustomAttribute(ca);
			CABeingEdited.IsEditing = true;
			CABeingEdited.UniqueNames   = (from catt in CustomAttributesColl where !catt.IsEditing select catt.GisAttributeName).ToList();
		}		
		/// <summary>
		/// Nothing is flagged after clearAllCAEdits, so UniqueNames holds every name and a new
		/// attribute cannot reuse any of them. resetKCBeingEdited runs before the swap to clear
		/// flags in the old working attribute's keywords. It runs again after the swap so
		/// KCBeingEdited starts fresh against the new attribute.
		/// </summary>
		private void    resetCABeingEdited()
		{
			resetKCBeingEdited();
			clearAllCAEdits();
			CABeingEdited           = new CustomAttribute();
			CABeingEdited.UniqueNames   = (from catt in CustomAttributesColl select catt.GisAttributeName).ToList();
			resetKCBeingEdited();
		}        
        
		private void    clearAllKCEdits()
		{
			// CABeingEdited is still null during the first reset in the constructor, so this
			// returns early there.
			if (CABeingEdited == null)
				return;
			foreach (var catt in CABeingEdited.KeywordCaptureColl)
				catt.IsEditing          = false;
		}
		/// <summary>
		/// The keyword being edited lives in CABeingEdited's keyword list, so keyword edits change
		/// the working attribute and reach the file only when that attribute is saved.
		/// </summary>
		private void    doKCEdit(KeywordCapture kc)
		{
			clearAllKCEdits();
			kc.IsEditing            = true;
			KCBeingEdited           = new KeywordCapture(kc);
			KCBeingEdited.IsEditing = true;
		}		
		private void    resetKCBeingEdited()
		{
			clearAllKCEdits();
			KCBeingEdited           = new KeywordCapture();
		}

		private RelayCommand _saveAttributeCmd;
		/// <summary>
		/// Enabled only when the working attribute is dirty and valid. The flagged item is removed
		/// and the working instance inserted at the same index, which keeps the list order. When
		/// nothing is flagged, as with a new attribute, the working instance is appended. The form
		/// is then reset and the file marked dirty.
		/// </summary>
		public ICommand SaveAttributeCmd
		{
			get
			{
				if (_saveAttributeCmd == null)
					_saveAttributeCmd       = new RelayCommand(() => 
															{
																CABeingEdited.UniqueNames  = null;

                                                                lock (_customAttributesColl_LOCK)
                                                                {
                                                                    bool        editDone    = false;
                                                                    for (int i = 0; i < CustomAttributesColl.Count; i++)
                                                                    {
                                                                        if (CustomAttributesColl[i].IsEditing)
                                                                        {
                                                                            CustomAttributesColl.RemoveAt(i);
                                                                            CustomAttributesColl.Insert(i, CABeingEdited);
                                                                            editDone            = true;
                                                                            break;
                                                                        }
                                                                    }
                                                                    if (!editDone)
                                                                        CustomAttributesColl.Add(CABeingEdited);
                                                                }
																resetCABeingEdited();
																IsDirty     = true;
															}, 
															() => { return ((CABeingEdited != null) && CABeingEdited.IsDirty && CABeingEdited.IsValid); }, true, true);
				return _saveAttributeCmd;
			}
		}

		private RelayCommand _saveKeywordCmd;
		/// <summary>
		/// Enabled only when the working keyword is dirty and valid, and works like
		/// SaveAttributeCmd on CABeingEdited's keyword list. It does not set IsDirty, because the
		/// keyword is not in the collection until its attribute is saved.
		/// </summary>
		public ICommand SaveKeywordCmd
		{
			get
			{
				if (_saveKeywordCmd == null)
					_saveKeywordCmd         = new RelayCommand(() =>
															{
																bool        editDone    = false;
                                                                for (int i = 0; i < CABeingEdited.KeywordCaptureColl.Count; i++)
                                                                {
                                                                    if (CABeingEdited.KeywordCaptureColl[i].IsEditing)
                                                                    {
                                                                        CABeingEdited.KeywordCaptureColl.RemoveAt(i);
                                                                        CABeingEdited.KeywordCaptureColl.Insert(i, KCBeingEdited);
                                                                        editDone    = true;
                                                                        break;
                                                                    }
                                                                }
                                                                if (!editDone)
                                                                    CABeingEdited.KeywordCaptureColl.Add(KCBeingEdited);
																resetKCBeingEdited();
															}, 
															() => { return ((KCBeingEdited != null) && KCBeingEdited.IsDirty && KCBeingEdited.IsValid); }, true, true);
				return _saveKeywordCmd;
			}
		}

		private RelayCommand _cancelAttributeCmd;
		/// <summary>
		/// Discards the working instance. List items are untouched because edits were made only on
		/// the copy held in CABeingEdited.
		/// </summary>
		public ICommand CancelAttributeCmd
		{
			get
			{
				if (_cancelAttributeCmd == null)
					_cancelAttributeCmd     = new RelayCommand(() => 
															{
                                                                lock (_customAttributesColl_LOCK)
                                                                {
                                                                    for (int i = 0; i < CustomAttributesColl.Count; i++)
                                                                         CustomAttributesColl[i].IsEditing
                                                                                                = false;
                                                                resetCABeingEdited();
                                                                }
															}, 
															() => { return true; }, true, true);
				return _cancelAttributeCmd;
			}
		}

		private RelayCommand _cancelKeywordCmd;
		/// <summary>
		/// Discards the working keyword and clears the keyword flags in the working attribute.
		/// </summary>
		public ICommand CancelKeywordCmd
		{
			get
			{
				if (_cancelKeywordCmd == null)
					_cancelKeywordCmd       = new RelayCommand(() => 
															{
                                                                for (int i = 0; i < CABeingEdited.KeywordCaptureColl.Count; i++)
                                                                     CABeingEdited.KeywordCaptureColl[i].IsEditing
                                                                                            = false;
                                                                resetKCBeingEdited();
															}, 
															() => { return true; }, true, true);
				return _cancelKeywordCmd;
			}
		}

		private RelayCommand _deleteSelectedCmd;
		/// <summary>
		/// Iterates from the end so each RemoveAt does not shift the indexes still to be visited.
		/// </summary>
		public override ICommand DeleteSelectedCmd
		{
			get
			{
				if (_deleteSelectedCmd == null)
					_deleteSelectedCmd      = new RelayCommand(() => 
                                            {
                                                lock (_customAttributesColl_LOCK)
                                                {
                                                    for (int i = CustomAttributesColl.Count - 1; 0 <= i; i--)
                                                    {
                                                        if (CustomAttributesColl[i].IsSelected)
                                                            CustomAttributesColl.RemoveAt(i);
                                                    }
                                                }
                                                IsDirty     = true;
                                            }, 
                                            () => { return HasAnySelected(); }, true, true);
				return _deleteSelectedCmd;
			}
		}
		private RelayCommand _deleteSelectedKeywordsCmd;
		/// <summary>
		/// Removes the selected keywords from the working attribute's keyword list, scanning
		/// backwards for the same index reason.
		/// </summary>
		public ICommand DeleteSelectedKeywordsCmd
		{
			get
			{
				if (_deleteSelectedKeywordsCmd == null)
					_deleteSelectedKeywordsCmd = new RelayCommand(() => 
															{
                                                                for (int i = CABeingEdited.KeywordCaptureColl.Count - 1; 0 <= i; i--)
                                                                {
                                                                    if (CABeingEdited.KeywordCaptureColl[i].IsSelected)
                                                                        CABeingEdited.KeywordCaptureColl.RemoveAt(i);
                                                                }
                                                                IsDirty     = true;
                                                            },
															() => { return HasAnyKeywordsSelected(); }, true, true);
				return _deleteSelectedKeywordsCmd;
			}
		}
		private RelayCommand _deleteAttributeCmd;
		/// <summary>
		/// Removes the attribute passed as the parameter. Collection&lt;T&gt;.Remove does nothing
		/// for an item not in the list, though IsDirty is still set.
		/// </summary>
		public ICommand DeleteAttributeCmd
		{
			get
			{
				if (_deleteAttributeCmd == null)
					_deleteAttributeCmd     = new RelayCommand((o) =>
															{
                                                                lock (_customAttributesColl_LOCK)
                                                                {
                                                                    CustomAttributesColl.Remove(o as CustomAttribute);
                                                                }
                                                                IsDirty     = true;
                                                            },
															() => { return true; }, true, true);
				return _deleteAttributeCmd;
			}
		}
		private RelayCommand _deleteKeywordCmd;
		public ICommand DeleteKeywordCmd
		{
			get
			{
				if (_deleteKeywordCmd == null)
					_deleteKeywordCmd       = new RelayCommand((o) => 
															{
                                                                CABeingEdited.KeywordCaptureColl.Remove(o as KeywordCapture);
                                                                IsDirty     = true;
                                                            },
															() => { return true; }, true, true);
				return _deleteKeywordCmd;
			}
		}

		private RelayCommand _selectAllCmd;
		/// <summary>
		/// Expects the ListBox itself as the command parameter and selects all of its items.
		/// </summary>
		public ICommand SelectAllAttributesCmd
		{
			get
			{
				if (_selectAllCmd == null)
					_selectAllCmd           = new RelayCommand((o) => (o as ListBox).SelectAll(), 
																()=>{ return true;}, true, true);
				return _selectAllCmd;
			}
		}
		private RelayCommand _selectAllKeywordsCmd;
		public ICommand SelectAllKeywordsCmd
		{
			get
			{
				if (_selectAllKeywordsCmd == null)
					_selectAllKeywordsCmd   = new RelayCommand((o) => (o as ListBox).SelectAll(), 
																()=>{ return true;}, true, true);
				return _selectAllKeywordsCmd;
			}
		}
		private RelayCommand _helpCmd;
		/// <summary>
		/// Opens the application's help topic for this editor by its topic id.
		/// </summary>
		public ICommand HelpCmd
		{
			get
			{
				if (_helpCmd == null)
					_helpCmd                = new RelayCommand(() => 
															{
                                                                FrameworkApplication.ShowHelpTopic("120001693");
                                                            },
															() => { return true; }, true, true);
				return _helpCmd;
			}
		}

		/// <summary>
		/// Cached selected-attribute count. getUpdatedCount rescans the list only when _updateCount
		/// is set, so the frequent CanExecute checks do not walk the collection every time.
		/// </summary>
		private int                 _selectedCount                          = 0;
		private void                getUpdatedCount()
		{
			if (!_updateCount)
				return;
			_selectedCount  = 0;
            lock (_customAttributesColl_LOCK)
            {
                foreach (var catt in CustomAttributesColl)
                {
                    if (catt.IsSelected)
                        _selectedCount++;
                }
            }
			_updateCount    = false;
		}
		private bool                HasAnySelected()
		{
			return (0 < SelectedCount());
		}
		private int                 SelectedCount()
		{
			getUpdatedCount();
			return _selectedCount;
		}
		/// <summary>
		/// Stops at the first selected keyword. Keyword counts are computed fresh on each call and
		/// are never cached.
		/// </summary>
		private bool                HasAnyKeywordsSelected()
		{
			foreach (var kc in CABeingEdited.KeywordCaptureColl)
			{
				if (kc.IsSelected)
					return true;
			}
			return false;
		}
		private int                 SelectedKeywordsCount()
		{
			int     n   = 0;
			foreach (var kc in CABeingEdited.KeywordCaptureColl)
			{
				if (kc.IsSelected)
					n++;
			}
			return n;
		}

        /// <summary>
        /// Each dropped path is imported read-only and appended. Result codes are not checked, so a
        /// file that fails simply adds whatever was read before the failure.
        /// </summary>
        public void filesDropped(string[] paths)
        {
            for (int i = 0; i < paths.Length; i++)
                readFile(paths[i], readOnly: true, fromImport: true);
        }

        /// <summary>
        /// Only attributes and keyword captures start a drag, each typed by its own class; any
        /// other source item does nothing.
        /// </summary>
        public void StartDrag(DragInfo dragInfo)
        {
            CustomAttribute     ca  = dragInfo.SourceItem as CustomAttribute;
            KeywordCapture      kc  = dragInfo.SourceItem as KeywordCapture;
            if (ca != null)
                Utils.Do_DragDrop_StartDrag<CustomAttribute>(dragInfo);
            else if (kc != null)
                Utils.Do_DragDrop_StartDrag<KeywordCapture>(dragInfo);
        }

        /// <summary>
        /// There are three cases. Attribute items over an attribute list, or keyword items over a
        /// keyword list, show an insert marker. They move when they come from this editor's own
        /// collection and copy when they come from another one. Anything else over an attribute
        /// list is treated as a file drop filtered to ".lxtca", and Handled and Effects are taken
        /// from the WPF drag event.
        /// </summary>
        public void OnDragOver(DropInfo dropInfo)
        {
            if ((dropInfo.Data is IList<CustomAttribute>) && (dropInfo.VisualTarget is ItemsControl) && ((dropInfo.VisualTarget as ItemsControl).ItemsSource is IList<CustomAttribute>))
            {
                dropInfo.Handled                = true;
                dropInfo.DropTargetAdorner      = DropTargetAdorners.Insert;
                dropInfo.Effects                = (CustomAttributesColl == dropInfo.DragInfo.SourceCollection) ? DragDropEffects.Move : DragDropEffects.Copy;
            }
            else if ((dropInfo.Data is IList<KeywordCapture>) && (dropInfo.VisualTarget is ItemsControl) && ((dropInfo.VisualTarget as ItemsControl).ItemsSource is IList<KeywordCapture>))
            {
                dropInfo.Handled                = true;
                dropInfo.DropTargetAdorner      = DropTargetAdorners.Insert;
                dropInfo.Effects                = (CABeingEdited?.KeywordCaptureColl == dropInfo.DragInfo.SourceCollection) ? DragDropEffects.Move : DragDropEffects.Copy;
            }
            else if ((dropInfo.VisualTarget is ItemsControl) && ((dropInfo.VisualTarget as ItemsControl).ItemsSource is IList<CustomAttribute>))
            {
                Utils.FileFolder_DragEnterOver(dropInfo.VisualTarget, dropInfo.DragEventArgs, false, ".lxtca");
                dropInfo.Handled                = dropInfo.DragEventArgs.Handled;
                dropInfo.Effects                = dropInfo.DragEventArgs.Effects;
            }
        }

        /// <summary>
        /// Uses the same three cases as OnDragOver. Attribute drops run under the collection lock
        /// and mark the file dirty only when the move or copy reports success. Keyword drops change
        /// only the working attribute's list and do not set IsDirty.
        /// </summary>
        public void OnDrop(DropInfo dropInfo)
        {
            if ((dropInfo.Data is IList<CustomAttribute>) && (dropInfo.VisualTarget is ItemsControl) && ((dropInfo.VisualTarget as ItemsControl).ItemsSource is IList<CustomAttribute>))
            {
                lock (_customAttributesColl_LOCK)
                {
                    dropInfo.Handled            = true;
                    if (CustomAttributesColl == dropInfo.DragInfo.SourceCollection)
                    {
                        if (Utils.Do_DragDrop_Move<CustomAttribute>(dropInfo, CustomAttributesColl))
                            IsDirty = true;
                    }
                    else 
                    {
                        // Each copied attribute is built with the names currently in this list and
                        // flagged dirty, so a save writes it as a change.
                        if (Utils.Do_DragDrop_Copy<CustomAttribute>(dropInfo, CustomAttributesColl, (ca)=> 
                                                                                                        new CustomAttribute(ca, CustomAttributesColl?.Select(catt => catt.GisAttributeName).ToList()) { IsDirty = true }))
                            IsDirty = true;
                    }
                }
            }
            else if ((dropInfo.Data is IList<KeywordCapture>) && (dropInfo.VisualTarget is ItemsControl) && ((dropInfo.VisualTarget as ItemsControl).ItemsSource is IList<KeywordCapture>))
            {
                dropInfo.Handled            = true;
                if (CABeingEdited?.KeywordCaptureColl == dropInfo.DragInfo.SourceCollection)
                    Utils.Do_DragDrop_Move<KeywordCapture>(dropInfo, CABeingEdited?.KeywordCaptureColl);
                else 
                    Utils.Do_DragDrop_Copy<KeywordCapture>(dropInfo, CABeingEdited?.KeywordCaptureColl, (kc)=> new KeywordCapture(kc) {IsDirty = true});
            }
            else if ((dropInfo.VisualTarget is ItemsControl) && ((dropInfo.VisualTarget as ItemsControl).ItemsSource is IList<CustomAttribute>))
            {
                // Dropped ".lxtca" files are imported through filesDropped, the same path as the
                // file-drop interface.
                filesDropped(Utils.FileFolder_Drop(dropInfo.VisualTarget, dropInfo.DragEventArgs, false, ".lxtca"));
                dropInfo.Handled            = dropInfo.DragEventArgs.Handled;
                dropInfo.Effects            = dropInfo.DragEventArgs.Effects;
            }
        }
    }
}
