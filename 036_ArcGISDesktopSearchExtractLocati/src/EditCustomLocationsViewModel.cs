/*
 * Edits a list of custom locations kept in ".lxtgaz" files, building on a base class that drives
 * open, save, save-as, import and export. Reads and writes go through CustomLocation's stream
 * helpers while holding one lock on the shared collection. A writable open whose read succeeds, or
 * a full save that succeeds, keeps its FileStream in _fileStream so a later save to the same path
 * reuses it. The item being edited receives the shared coordinate parameters, and its dirty flag
 * is passed up to the view model's IsDirty. Selection changes arrive in batches, and the cached
 * selected count is recomputed only on the next read of SelectedCount.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Search.Internal.ServiceContracts;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace ArcGIS.Desktop.Search.ExtractLocations
{
	class EditCustomLocationsViewModel : FileEdit_VMBase, IItemSelectionBatch, IItemEditing, IWindowVM, IFilesDroppedVM
	{
		public EditCustomLocationsViewModel(Action<string> newFileSaved) : base(newFileSaved)
		{
			// Registers the lock so WPF bindings can read the collection while it changes on
			// another thread; each change made in this class takes the same lock.
			BindingOperations.EnableCollectionSynchronization(CustomLocationsColl, _customLocationsColl_LOCK);
		}

		~EditCustomLocationsViewModel()
		{
			cleanup();
		}

		/// <summary>
		/// Clears the dirty flag and drops the stream and cached commands; the finalizer and
		/// finishEdit both call it.
		/// </summary>
		void cleanup()
		{
			IsDirty = false;
			// Assigning through the property, not the field, disposes the stream held since the
			// last read or write.
			_fileStream = null;
			_deleteSelectedCmd = null;
			_deleteLocationCmd = null;
			_selectAllCmd = null;
			_settingsCmd = null;
			_ccp_class = null;
		}

		FileStream _fs;
		FileStream _fileStream
		{
			get { return _fs; }
			set
			{
				// Storing the stream already held does nothing, so a reused stream is never
				// disposed by being stored again.
				if (value == _fs)
					return;

				if (_fs != null)
					_fs.Dispose();

				_fs = value;
			}
		}

		/// <summary>
		/// One instance is shared by reads, writes, the settings dialog and the item being edited;
		/// it starts at WGS84 with commaDecimal and preferLonLat off.
		/// </summary>
		ConvertCoordParams_Class _ccp_class = new ConvertCoordParams_Class();

		protected override string BrowseDialogTitle_Save { get { return ExtractLocationsRes.SaveLocateXTCustomLocationsFile; } }
		protected override string BrowseDialogTitle_SaveAs { get { return ExtractLocationsRes.SaveAsLocateXTCustomLocationsFile; } }
		protected override string BrowseDialogTitle_Export { get { return ExtractLocationsRes.ExportLocateXTCustomLocationsFile; } }
		protected override string BrowseDialogTitle_Import { get { return ExtractLocationsRes.ImportLocateXTCustomLocationsFile; } }
		protected override string BrowseDialogFilterName { get { return ExtractLocationsRes.LocateXTCustomLocationsFile; } }
		protected override string RequiredExtension { get { return ".lxtgaz"; } }
		public override string ListLabel { get { return ExtractLocationsRes.Locations; } }

		protected override bool canExport()
		{
			return HasAnySelected();
		}

		protected override bool confirmSave(bool selectedItemsOnly)
		{
			bool ok = true;

			bool invalidData = false;
			lock (_customLocationsColl_LOCK)
			{
				foreach (CustomLocation cl in CustomLocationsColl)
				{
					// An invalid item counts when every item is being saved, or when only selected
					// items are saved and this one is selected.
					if (!cl.IsValid && ((selectedItemsOnly && cl.IsSelected) || !selectedItemsOnly))
					{
						invalidData = true;
						break;
					}
				}
			}

			if (invalidData)
			{
				// ask about saving with invalid data
				ok = MessageBoxResult.Yes == DialogManager.ShowMessageBox(
					ExtractLocationsRes.InvalidDataMessage,
					ExtractLocationsRes.InvalidDataCaption,
					MessageBoxButton.YesNo, MessageBoxImage.Warning);

			}
			return ok;
		}

		protected override SaveChangesEnum saveChanges()
		{
			MessageBoxResult res = DialogManager.ShowMessageBox(
				ExtractLocationsRes.SaveChangesMessage,
				ExtractLocationsRes.SaveChangesTitle,
				MessageBoxButton.YesNoCancel,
				MessageBoxImage.Question);
			if (res == MessageBoxResult.Yes)
				return SaveChangesEnum.Save;
			else if (res == MessageBoxResult.No)
				return SaveChangesEnum.DontSave;
			else
				return SaveChangesEnum.Cancel;
		}

		protected override void finishEdit(object o)
		{
			cleanup();

			Window window = o as Window;

			if (window != null)
				window.Close();
		}

		protected override void finishSave(object o)
		{
		}

		#region IWindowVM
		public async Task<bool> CancelWindowClosingAsync()
		{
			return !(await confirmCancelAsync());
		}

		public void WindowClosed()
		{
			callFinishEdit(null);
		}

		#endregion IWindowVM

		#region Read / Write Files
		/// <summary>
		/// Returns 0 when SetCustomLocationCollFromStream returns 0. Otherwise it returns 1 if
		/// items were still added and -1 if not. For example, an import into 5 items that fails
		/// after adding 2 leaves 7 items, so it returns 1. An empty path returns -1.
		/// </summary>
		protected override int readFile(string fullPath, bool readOnly, bool fromImport)
		{
			if (string.IsNullOrEmpty(fullPath))
				return -1;

			lock (_customLocationsColl_LOCK)
			{
				// An import never writes back to its source, so it opens read-only and appends; a
				// plain open replaces the list.
				if (fromImport)
					readOnly = true;
				else
					CustomLocationsColl.Clear();

				int countBefore = CustomLocationsColl.Count;
				FileStream fs = null;
				try
				{

					// A writable open lets others only read the file, while a read-only open lets
					// others keep writing to it.
					fs = new FileStream(fullPath, FileMode.Open,
						readOnly ? FileAccess.Read : FileAccess.ReadWrite,
						readOnly ? FileShare.ReadWrite : FileShare.Read,
						4096,
						FileOptions.SequentialScan);

					int countRes = 0;
					CustomLocationsColl.RunBatchJob(
						() =>
						{
							string spatRefWktRes = null;
							countRes = CustomLocation.SetCustomLocationCollFromStream(
								fs,
								4096,
								!readOnly,
								CustomLocationsColl,
								out spatRefWktRes,
								throwIfCanceled);

							// The stream is kept only after a successful writable open, so a later
							// save to that path can reuse it.
							if (readOnly || countRes != 0)
								fs.Dispose();
							else
								_fileStream = fs;

							if (fromImport)
							{
								// mark all the new ones as dirty
								for (int i = countBefore; i < CustomLocationsColl.Count; i++)
									CustomLocationsColl[i].IsDirty = true;
							}
							else
							{
								// Only a non-import read takes the file's spatial reference, so
								// imported items leave the list's coordinate system unchanged.
								if (!string.IsNullOrEmpty(spatRefWktRes))
									_ccp_class.ccp.coordSpatRefWkt = spatRefWktRes;
							}
							if (fromImport && countBefore < CustomLocationsColl.Count)
								IsDirty = true;
						});
					return countRes == 0 ? 0 : countBefore < CustomLocationsColl.Count ? 1 : -1;
				}
				catch (Exception ex)
				{
					if (fs != null)
						fs.Dispose();
					// Cancellation goes back to the caller; any other failure becomes a return
					// code based on the item count.
					if (ex is OperationCanceledException)
						throw;
					return countBefore < CustomLocationsColl.Count ? 1 : -1;
				}
			}
		}

		/// <summary>
		/// Returns the result of PutCustomLocationCollToStream, or -1 on any exception other than
		/// cancellation.
		/// </summary>
		protected override int writeFile(string fullPath, bool selectedItemsOnly)
		{
			FileStream fs = null;
			try
			{
				// A full save to the held stream's path, compared ignoring case, reuses that
				// stream; saving selected items only always opens a new stream.
				if (!selectedItemsOnly &&
					_fileStream != null
					&& string.Compare(_fileStream.Name, fullPath, StringComparison.OrdinalIgnoreCase) == 0)
					fs = _fileStream;
				else
					fs = new FileStream(fullPath, FileMode.OpenOrCreate,
						FileAccess.ReadWrite, FileShare.Read,
						4096, FileOptions.SequentialScan);

				// Truncates first, because both OpenOrCreate and a reused stream keep the old
				// bytes, and shorter new content would leave stale data at the end.
				fs.SetLength(0);
				int result = -1;
				lock (_customLocationsColl_LOCK)
				{
					result = CustomLocation.PutCustomLocationCollToStream(fs,
						4096,
						!selectedItemsOnly,
						CustomLocationsColl,
						selectedItemsOnly,
						_ccp_class.ccp.coordSpatRefWkt,
						throwIfCanceled);
					// Only a successful full save clears the dirty flags and keeps the stream; an
					// export of selected items leaves the edit state unchanged.
					if (!selectedItemsOnly && result == 0)
					{
						IsDirty = false;
						for (int i = 0; i < CustomLocationsColl.Count; i++)
							CustomLocationsColl[i].IsDirty = false;
						_fileStream = fs;
						fs = null;
					}
				}
				// A reused held stream that was not taken over again is cleared here, so the
				// finally block will not dispose it.
				if (fs == _fileStream)
					fs = null;
				return result;
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception)
			{
				return -1;
			}
			finally
			{
				if (fs != null && fs != _fileStream)
					fs.Dispose();
			}
		}
		#endregion Read / Write Files

		public override ICommand NewCmd { get; }
		public override ICommand EditSelectedCmd { get; }

		#region Binding Properties
		/// <summary>
		/// Switching items first detaches the old one: it unsubscribes, loses the shared
		/// parameters, leaves editing mode and is validated. The new item then subscribes and gets
		/// _ccp_class.
		/// </summary>
		public object CLBeingEdited
		{
			get { return _clBeingEdited; }
			set
			{
				if (_clBeingEdited != null)
				{
					_clBeingEdited.PropertyChanged -= CLPropChanged;
					_clBeingEdited.CCP_C = null;
					_clBeingEdited.IsEditing = false;
					_clBeingEdited.Validate();
				}

				SetProperty(ref _clBeingEdited, value as CustomLocation);

				if (_clBeingEdited != null)
				{
					_clBeingEdited.PropertyChanged += CLPropChanged;
					_clBeingEdited.CCP_C = _ccp_class;
					_clBeingEdited.IsEditing = true;
				}
			}
		}
		CustomLocation _clBeingEdited;
		private object _customLocationsColl_LOCK = new object();

		void CLPropChanged(object sender, PropertyChangedEventArgs e)
		{
			// An item becoming dirty marks the view model dirty, but an item turning clean never
			// clears it; only a successful full save does that.
			if (string.Compare("IsDirty", e?.PropertyName, StringComparison.OrdinalIgnoreCase) == 0)
			{
				CustomLocation cl = sender as CustomLocation;
				if (cl != null && cl.IsDirty)
					IsDirty = true;
			}
		}
		#endregion Binding Properties

		#region Commands

		public override ICommand DeleteSelectedCmd
		{
			get
			{
				if (_deleteSelectedCmd == null)
				{
					_deleteSelectedCmd = new RelayCommand(
						() =>
						{
							lock (_customLocationsColl_LOCK)
							{

								CustomLocationsColl.RunBatchJob(
									() =>
									{
										// Walks backwards so that RemoveAt does not shift indexes
										// that have not been visited yet.
										for (int i = CustomLocationsColl.Count - 1; i >= 0; --i)
										{
											if (CustomLocationsColl[i].IsSelected)
												CustomLocationsColl.RemoveAt(i);
										}
									});
							}
							IsDirty = true;
						},
						() => { return HasAnySelected(); },
						canExecuteRequeryOnUI: true, requeryOnActivate: true);
				}
				return _deleteSelectedCmd;
			}
		}
		RelayCommand _deleteSelectedCmd = null;

		public ICommand DeleteLocationCmd
		{
			get
			{
				if (_deleteLocationCmd == null)
				{
					_deleteLocationCmd = new RelayCommand(
						o =>
						{
							lock (_customLocationsColl_LOCK)
							{
								CustomLocationsColl.Remove(o as CustomLocation);
							}
							IsDirty = true;
						},
						() => { return true; },
						canExecuteRequeryOnUI: true, requeryOnActivate: true);
				}
				return _deleteLocationCmd;
			}
		}
		RelayCommand _deleteLocationCmd = null;

		public ICommand SelectAllCmd
		{
			get
			{
				if (_selectAllCmd == null)
				{
					_selectAllCmd = new RelayCommand(
						o =>
						{
							(o as DataGrid).SelectAll();
						},
						() => { return true; },
						canExecuteRequeryOnUI: true, requeryOnActivate: true);
				}
				return _selectAllCmd;
			}
		}
		RelayCommand _selectAllCmd = null;

		public ICommand SettingsCmd
		{
			get
			{
				if (_settingsCmd == null)
				{
					_settingsCmd = new RelayCommand(
						() =>
						{
							SpatialReference spatRef = null;
							// Builds the SpatialReference on the QueuedTask thread and blocks
							// until it is done, because the dialog needs it before it opens.
							Task qt = QueuedTask.Run(
								() => { spatRef = SpatialReferenceBuilder.CreateSpatialReference(_ccp_class.ccp.coordSpatRefWkt); });
							qt.Wait();

							CustomLocationDialogSettingsViewModel vm =
								new CustomLocationDialogSettingsViewModel(
									spatRef,
									_ccp_class.ccp.commaDecimal,
									_ccp_class.ccp.preferLonLat);
							DialogManager.ShowDialog(vm, this, null);
							if (vm.DialogResult == true)
							{
								// Settings change only when the dialog returns true; if no spatial
								// reference was chosen, the WKT becomes null.
								_ccp_class.ccp.coordSpatRefWkt = vm.SpatRef?.Wkt;
								_ccp_class.ccp.commaDecimal = vm.CommaDecimal;
								_ccp_class.ccp.preferLonLat = vm.PreferLonLat;
							}
						},
						() => { return true; },
						canExecuteRequeryOnUI: true, requeryOnActivate: true);
				}
				return _settingsCmd;
			}
		}
		RelayCommand _settingsCmd = null;

		/// <summary>
		/// Counting happens only while _updateCount is set. It starts true, so the first read
		/// counts, and SelectionBatchFinish sets it again.
		/// </summary>
		private void getUpdatedCount()
		{
			if (_updateCount)
			{
				_selectedCount = 0;
				lock (_customLocationsColl_LOCK)
				{
					foreach (CustomLocation cl in CustomLocationsColl)
					{
						if (cl.IsSelected)
							++_selectedCount;
					}
				}
				_updateCount = false;
			}
		}

		public int SelectedCount
		{
			get
			{
				getUpdatedCount();
				return _selectedCount;
			}
		}
		int _selectedCount = 0;
		bool _updateCount = true;
		bool HasAnySelected()
		{
			return 0 < SelectedCount;
		}
		#endregion Commands

		#region IItemSelectionBatch
		public void SelectionBatchStart() { }

		/// <summary>
		/// Entries that are not CustomLocation are skipped, and the cached count is not marked
		/// stale until SelectionBatchFinish.
		/// </summary>
		public void SetItemsSelection(IList list, bool selected)
		{
			foreach (object o in list)
			{
				CustomLocation cl = o as CustomLocation;
				if (cl != null)
					cl.IsSelected = selected;
			}
		}

		public void SelectionBatchFinish()
		{
			// Marks the count stale and raises the change event so that bindings read
			// SelectedCount again and recount.
			_updateCount = true;
			NotifyPropertyChanged(nameof(SelectedCount));
		}
		#endregion IItemSelectionBatch

		#region IFilesDroppedVM
		/// <summary>
		/// Each dropped file is imported read-only and appended to the list; the return codes are
		/// ignored.
		/// </summary>
		public void filesDropped(string[] paths)
		{
			for (int i = 0; i < paths.Length; i++)
				readFile(paths[i], true, true);
		}
		#endregion IFilesDroppedVM

		#region IItemEditing
		/// <summary>
		/// Anything that is not a CustomLocation becomes null, which just ends the current edit.
		/// </summary>
		public void setItemEditing(object o)
		{
			CLBeingEdited = o as CustomLocation;
		}

		public void itemEditingEnding(bool editIsCanceled)
		{
			// Clearing the item detaches and validates it, whether the edit was cancelled or not.
			CLBeingEdited = null;
		}
		#endregion IItemEditing

		public BatchObservableCollection<CustomLocation> CustomLocationsColl { get; } = new BatchObservableCollection<CustomLocation>();
	}

	/// <summary>
	/// Holding the parameters in one class instance lets the view model and the edited item share
	/// them, so each sees changes made through the settings dialog.
	/// </summary>
	class ConvertCoordParams_Class
	{
		public ConvertCoordParams ccp;
		public ConvertCoordParams_Class()
		{
			ccp.coordSpatRefWkt = ArcGIS.Core.Geometry.SpatialReferences.WGS84.Wkt;
			ccp.commaDecimal = false;
			ccp.preferLonLat = false;
		}
	}
}
