using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core.CoordinateSystem;

namespace ArcGIS.Desktop.Internal.Core.CommonControls
{
	internal class CoordinateSystemEditorViewModel : ViewModelBase
	{
		private readonly RelayCommand _saveCoordinateSystemCmd;
		private bool? _dialogResult;
		private CSFieldCoordinateSystem _csFields;
		private bool _isDisposed;
		private bool isInitializing;

		#region public properties

		public CSFieldCoordinateSystem CSFieldCoordinateSystem
		{
			get { return _csFields; }
		}

		public ThreadSafeObservableCollection<CSField> CoordinateSystemFields
		{
			get { return _flatFields; }
		}

		#endregion

		#region private _vars

		private ObservableCollection<CSField> _csGridFields = new ObservableCollection<CSField>();
		private object _csGridFieldsLock = new object();

		private ThreadSafeObservableCollection<CSField> _flatFields = new ThreadSafeObservableCollection<CSField>();

		private bool _canSaveCS = true;

		#endregion

		public CoordinateSystemEditorViewModel()
		{
			_saveCoordinateSystemCmd = new RelayCommand(arg => OnSaveCoordinateSystem(arg), () => CanSaveCoordinateSystem(), true, true);
		}

		~CoordinateSystemEditorViewModel()
		{
			Dispose(true);
		}

		public virtual void Dispose(bool garbageCollector)
		{
			// Repeated calls do nothing after the first.
			if (_isDisposed)
				return;

			// Event unhooking and command disconnection happen only on explicit disposal; from the
			// finalizer only the field container is disposed.
			if (!garbageCollector)
			{
				if (_csFields != null)
					_csFields.PropertyChanged -= CS_PropertyChanged;
				
				_saveCoordinateSystemCmd?.Disconnect();
			}

			_csFields?.Dispose(garbageCollector);

			_isDisposed = true;
		}

		public Task Initialize(string projectionName, int factoryCode, string wkt, CSFieldPreferences prefs)
		{
			return ArcGIS.Desktop.Framework.Threading.Tasks.QueuedTask.Run(() =>
			{
				isInitializing = true;

				if (Internal.DesktopService.CoordinateSystemCategories.UnknownCoordinateSystem == prefs.CsType)
				{
					//we don't know what this is. We need to query and determine what container to put it in.
					// this situation arises when you modify a spatial reference and click save so that you have a factory code
					//but no information about what kind of spatial reference it is
					if (factoryCode <= 0 && string.IsNullOrEmpty(wkt))
						return;

					prefs.CsType = SpatialReferenceServiceUtil.Instance.SpatialReferenceService.QueryCoordinateSystemCategory(factoryCode, wkt);
				}

				bool isNew = factoryCode <= 0 && string.IsNullOrEmpty(wkt);

				// A category outside these three leaves _csFields unset.
				if (Internal.DesktopService.CoordinateSystemCategories.GeographicCoordinateSystem == prefs.CsType)
				{
					Title = isNew ? CoordinateSystemRes.NewGCS : CoordinateSystemRes.ModifyGCS;
					_csFields = new CSFieldGCS()
					{
						IsNew = isNew
					};
					
				}
				else if (Internal.DesktopService.CoordinateSystemCategories.ProjectedCoordinateSystem == prefs.CsType)
				{
					Title = isNew ? CoordinateSystemRes.NewPCS : CoordinateSystemRes.ModifyPCS;
					_csFields = new CSFieldPCS()
					{
						IsNew = isNew
					};
					
				}
				else if (Internal.DesktopService.CoordinateSystemCategories.VerticalCoordinateSystem == prefs.CsType)
				{
					Title = isNew ? CoordinateSystemRes.NewVCS : CoordinateSystemRes.ModifyVCS;
					_csFields = new CSFieldVCS()
					{
						IsNew = isNew
					};
				}

				if (_csFields == null)
				{
					isInitializing = false;
					return;
				}

				//listen to the grid field's property changed here.
				_csFields.PropertyChanged += CS_PropertyChanged;

				// The handler is attached before Initialize, so change notifications raised while
				// loading arrive here; isInitializing keeps them from rebuilding the flat list on
				// every step.
				_csFields.Initialize(projectionName, factoryCode, wkt, prefs);

				// One rebuild after loading replaces the FieldListDirty rebuilds suppressed during
				// initialization.
				UpdateFlatFieldList();

				isInitializing = false;
			});
		}

		private void CS_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A FieldListDirty notification only rebuilds the list and returns without touching
			// the save state.
			if (!isInitializing && (String.Equals(e.PropertyName, "FieldListDirty")))
			{
				// keep the flat list and the grid in sync
				UpdateFlatFieldList();
				return;
			}

			if (!string.Equals(e.PropertyName, "CanSaveCS"))
				return;

			// The cached flag feeds CanSaveCoordinateSystem; RaiseCanExecuteChanged makes the
			// command re-query it so the save button follows validity.
			_canSaveCS = _csFields.CanSaveCS;
			_saveCoordinateSystemCmd.RaiseCanExecuteChanged();
		}

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}

		private bool CanSaveCoordinateSystem()
		{
			return _canSaveCS;
		}

		private void CheckCanSaveCoordinateSystem()
		{
			_canSaveCS = true;
			if (_csFields != null)
			{
				_canSaveCS = _canSaveCS && _csFields.CanSaveCS;
			}
			_saveCoordinateSystemCmd.RaiseCanExecuteChanged();
		}

		private void OnSaveCoordinateSystem(object arg)
		{
			// Validity is re-read from the fields at click time rather than trusting the cached
			// flag, so a stale enabled state cannot close the dialog.
			CheckCanSaveCoordinateSystem();
			if (!_canSaveCS)
				return;

			// Setting DialogResult to true is what closes the dialog as accepted; an invalid state
			// leaves it unchanged.
			DialogResult = true;
		}

		public ICommand SaveCoordinateSystemCommand
		{
			get { return _saveCoordinateSystemCmd; }
		}

		public string Title { get; set; }

		private void UpdateFlatFieldList()
		{
			// Keep the flat list and the grid field list in sync.
			if (_csFields == null)
				return;

			// The flat list is cleared before the lock and refilled inside it.
			_flatFields.ClearEx();
			lock (_csGridFieldsLock) //_csGridFields is an observable collection, whereas _flatFields is a thread safe observable collection, making it usable by the background thread.
			{
				_csGridFields.Clear();

				// Collect the fields the Coordinate System has.
				_csFields.AddToDataGrid(_csGridFields);

				// Populate the flat list of fields.
				foreach (var field in _csGridFields)
				{
					// Property-set fields are expanded, so the flat list holds their child
					// properties in place of the set itself.
					if (field is CSPropertySetField)
					{
						foreach (var prop in (field as CSPropertySetField).PropertyFields)
						{
							_flatFields.AddEx(prop,
								true); // use a forcedUpdate flag.
						}

						continue;
					}

					_flatFields.AddEx(field, true); // use a forcedUpdate flag.
				}
			}
		}

		public Task<Dictionary<string, string>> GetCoordinateSystem()
		{
			// Requires Initialize to have created the field container.
			return _csFields.GetCoordinateSystem();
		}
	}
}
