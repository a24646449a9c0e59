/*
 * A property-page view model that shows LAS dataset statistics in four bound collections: returns,
 * class codes, attributes and class flags. It also lets the user calculate or update those
 * statistics. Initialization runs the base checks, takes the single selected project item and
 * calls CalculateProperties. That method fetches the statistics property set, clears and refills
 * each collection under its own lock, and sets the button, toggle and notes state. The calculate
 * command runs the calculation behind a progress dialog, then reloads and marks the page modified
 * only when no error, cancellation or bad files come back. A schema change reloads only the class
 * code rows.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Input;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.DesktopService;
using ArcGIS.Desktop.Internal.Analyst3DDataset;
using ArcGIS.Desktop.Internal.Analyst3D.Utils;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Analyst3D.LasCustomization.Data;

namespace ArcGIS.Desktop.Internal.Analyst3D.PropertyPages
{
	internal sealed class DatasetStatisticsViewModel : Analyst3D.SchemaAwareLasDatasetPropertyPage
	{
		#region Fields
		/// <summary>
		/// First selected project item, captured during initialization.
		/// </summary>
		private ArcGIS.Desktop.Core.Item _projectItem;
		private ObservableCollection<StatsReturnItem> _returnsCollection = new ObservableCollection<StatsReturnItem>();
		private ObservableCollection<StatsClassCodeItem> _classCodesCollection = new ObservableCollection<StatsClassCodeItem>();
		private ObservableCollection<StatsAttributeItem> _attributesCollection = new ObservableCollection<StatsAttributeItem>();
		private ObservableCollection<StatsClassFlagItem> _classFlagsCollection = new ObservableCollection<StatsClassFlagItem>();
		private bool _enableStatistics;
		private string _statsCaption;
		private bool _forceRecalculate;
		private bool _enableForceRecalculate;
		private string _statusNotes;
		/// <summary>
		/// Set by CalculateProperties when the statistics property set cannot be read.
		/// InitializeAsync reads it to keep the view hidden in that case.
		/// </summary>
		private bool _isUnsupportedDataType;

		/// <summary>
		/// One lock per collection. Any code that fills or clears a collection must hold its
		/// matching lock, because the same object is registered with WPF for that collection.
		/// </summary>
		private object _returnsCollectionLock = new object();
		private object _classCodesCollectionLock = new object();
		private object _attributesCollectionLock = new object();
		private object _classFlagsCollectionLock = new object();
		#endregion
		#region Constructors
		public DatasetStatisticsViewModel()
		{
			// Registering each collection with its lock lets it be changed from a non-UI thread
			// while bound. Without this, WPF throws when a bound collection changes off the
			// dispatcher thread.
			BindingOperations.EnableCollectionSynchronization(this.ReturnsCollection, _returnsCollectionLock);
			BindingOperations.EnableCollectionSynchronization(this.ClassCodesCollection, _classCodesCollectionLock);
			BindingOperations.EnableCollectionSynchronization(this.AttributesCollection, _attributesCollectionLock);
			BindingOperations.EnableCollectionSynchronization(this.ClassFlagsCollection, _classFlagsCollectionLock);
		}

		~DatasetStatisticsViewModel()
		{
		}
		#endregion
		#region Properties
		public ObservableCollection<StatsReturnItem> ReturnsCollection
		{
			get { return _returnsCollection; }
			set { SetProperty(ref _returnsCollection, value, () => ReturnsCollection); }
		}

		public ObservableCollection<StatsClassCodeItem> ClassCodesCollection
		{
			get { return _classCodesCollection; }
			set { SetProperty(ref _classCodesCollection, value, () => ClassCodesCollection); }
		}

		public ObservableCollection<StatsAttributeItem> AttributesCollection
		{
			get { return _attributesCollection; }
			set { SetProperty(ref _attributesCollection, value, () => AttributesCollection); }
		}

		public ObservableCollection<StatsClassFlagItem> ClassFlagsCollection
		{
			get { return _classFlagsCollection; }
			set { SetProperty(ref _classFlagsCollection, value, () => ClassFlagsCollection); }
		}

		public bool EnableStatistics
		{
			get
			{
				return _enableStatistics;
			}
			set
			{
				SetProperty(ref _enableStatistics, value, () => EnableStatistics);
			}
		}

		public string StatsCaption
		{
			get
			{
				return _statsCaption;
			}
			set
			{
				SetProperty(ref _statsCaption, value, () => StatsCaption);
			}
		}

		public bool ForceRecalculate
		{
			get { return _forceRecalculate; }
			set
			{
				// Checking the toggle also enables the calculate button, even when statistics are
				// current. Clearing it disables the button again.
				SetProperty(ref _forceRecalculate, value, () => ForceRecalculate);
				EnableStatistics = ForceRecalculate;
			}
		}

		public bool EnableForceRecalculate
		{
			get { return _enableForceRecalculate; }
			set { SetProperty(ref _enableForceRecalculate, value, () => EnableForceRecalculate); }
		}

		public string StatusNotes
		{
			get { return _statusNotes; }
			set { SetProperty(ref _statusNotes, value, () => StatusNotes); }
		}
		#endregion
		#region Functions
		/// <summary>
		/// Each early return below leaves ShowView and IsEnabled untouched. Exceptions hide the
		/// view and show a message box.
		/// </summary>
		protected override async Task InitializeAsync()
		{
			try
			{
				await base.InitializeAsync();

				if (!CanShowProperties)
					return;

				if (DataConnection == null)
				{
					PushErrorMessage(Analyst3DRes.Error_CannotConnectToDatabase, showMessageBox: true, showInMessageList: false);
					return;
				}

				if (ProjectItemManager == null || !IsSingleProjectItem)
				{
					System.Diagnostics.Trace.WriteLine("--------> DatasetStatisticsViewModel : Initialize failed, select one item only");
					return;
				}

				if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
				{
					System.Diagnostics.Trace.WriteLine("--------> DatasetStatisticsViewModel : Initialize failed, nothing is selected");
					return;
				}

				// The IsSingleProjectItem check above means this is the only selected item.
				_projectItem = ProjectItemManager.ProjectItems[0];
				if (_projectItem == null)
				{
					System.Diagnostics.Trace.WriteLine("--------> DatasetStatisticsViewModel : Initialize failed, selected item is null");
					return;
				}

				// CalculateProperties hides the view and reports the error itself when the data
				// type is unsupported. ShowView is turned on only if it left the unsupported flag
				// clear.
				await CalculateProperties();

				// success
				if (!_isUnsupportedDataType)
					ShowView = true;
			}
			catch (Exception ex)
			{
				ShowView = false;
				PushErrorMessage(Analyst3DRes.Exception_RetrievingProperties, showMessageBox: true, showInMessageList: false);
				System.Diagnostics.Trace.WriteLine("--------> DatasetStatisticsViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n");
				System.Diagnostics.Trace.WriteLine("--- DatasetStatisticsViewModel : begin ---");
				System.Diagnostics.Trace.WriteLine(ex.Message);
				System.Diagnostics.Trace.WriteLine("--- DatasetStatisticsViewModel : end ---");
			}
			// This runs only after the try block finishes or throws. The returns inside the try
			// exit before reaching it.
			this.IsEnabled = true;
		}


		protected override void Uninitialize()
		{
			// The command is created lazily, so it is null if the view never asked for it.
			if (_calculateStatisticsCmd != null)
				_calculateStatisticsCmd.Disconnect();

			base.Uninitialize();
		}

		private ArcGIS.Desktop.Framework.RelayCommand _calculateStatisticsCmd;
		public ICommand CalculateStatisticsCmd
		{
			get
			{
				// The can-execute delegate always returns true, so the command itself never
				// disables.
				if (_calculateStatisticsCmd == null)
					_calculateStatisticsCmd = new ArcGIS.Desktop.Framework.RelayCommand(() => CalculateStatistics(), () => true);

				return _calculateStatisticsCmd;
			}
		}

		internal async Task CalculateStatistics()
		{
			try
			{
				var progDialog = new CancelableProgressorSource(new ProgressDialog(LASPropertyPagesRes.CalculateStatistics, LASPropertyPagesRes.CancelCalculation, canCancel: false));
				if (progDialog == null)
					throw new Exception("unable to create progress dialog");

				// ForceRecalculate is passed through to the helper. The returned property set
				// reports the outcome through the keys read below.
				INativePropertySet results = await Analyst3DDatasetHelper.CalculateLasStatisticsAsync(DatasetInterop, ForceRecalculate, progDialog.Progressor);

				if (results != null)
				{
					bool isError = false;
					bool isCancelled = false;
					long numBadFiles = 0;

					// A missing key leaves its default: false for the flags, 0 for the bad-file
					// count.
					if (results.ContainsKey("IS_ERROR"))
						isError = Convert.ToBoolean(results.GetValue("IS_ERROR"));

					if (results.ContainsKey("IS_CANCELLED"))
						isCancelled = Convert.ToBoolean(results.GetValue("IS_CANCELLED"));

					if (results.ContainsKey("NUM_BAD_FILES"))
						numBadFiles = Convert.ToInt64(results.GetValue("NUM_BAD_FILES"));

					string statusMessage = string.Empty;
					// Error takes priority over cancellation, which takes priority over bad files.
					// For example, IS_ERROR false, IS_CANCELLED false and NUM_BAD_FILES 3 gives a
					// warning formatted with 3. In that case the collections are not reloaded and
					// the page is not marked modified.
					if (isError)
						statusMessage = LASPropertyPagesRes.ErrorStats;
					else if (isCancelled)
						statusMessage = LASPropertyPagesRes.ProcessCancelled;
					else if (numBadFiles > 0)
						statusMessage = string.Format(LASPropertyPagesRes.NumberOfBadFiles, numBadFiles);

					if (!string.IsNullOrEmpty(statusMessage))
					{
						DialogManager.ShowMessageBox(statusMessage, "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
					}
					else
					{
						await CalculateProperties();
						SetIsModified(true);
					}
				}
			}
			catch (Exception ex)
			{
				// Failures are only traced; the user sees no message.
				System.Diagnostics.Trace.WriteLine("--------> DatasetStatisticsViewModel : Failed when calculating statistics: \n" + ex);
			}
		}

		internal async Task CalculateProperties()
		{
			INativePropertySet propertySet;
			try
			{
				propertySet = await Analyst3DDatasetHelper.GetLasDatasetStatsAsync(DatasetInterop);
			}
			catch (Exception ex)
			{
				System.Diagnostics.Trace.WriteLine("--------> DatasetStatisticsViewModel : Initialize failed, exception while retrieving LAS dataset properties: \n" + ex);
				propertySet = null;
			}

			// The flag is set before the early return so that InitializeAsync can see the failure.
			_isUnsupportedDataType = propertySet == null;
			if (propertySet == null)
			{
				// the dataset stats should always be available... If unsupported by the datasource, then the data type is the problem
				ShowView = false;
				PushErrorMessage(Analyst3DRes.Error_UnsupportedDataType, showMessageBox: true, showInMessageList: false);
				return;
			}

			// clear the collections
			lock (_returnsCollectionLock)
				ReturnsCollection.Clear();

			// Every collection is emptied before reloading. A later step that loads nothing
			// therefore leaves that collection empty rather than stale.
			lock (_classCodesCollectionLock)
				ClassCodesCollection.Clear();

			lock (_attributesCollectionLock)
				AttributesCollection.Clear();

			lock (_classFlagsCollectionLock)
				ClassFlagsCollection.Clear();

			// A missing NUM_FILES counts as 0, which disables the calculate button when no
			// statistics exist.
			int numFiles = 0;
			if (propertySet.ContainsKey("NUM_FILES"))
				numFiles = Convert.ToInt32(propertySet.GetValue("NUM_FILES"));

			//
			// get the status/notes on the stats
			//
			var (hasStats, needsUpdate) = LasUtils.GetStatsStatus(propertySet);

			// set the force recalculate toggle
			EnableForceRecalculate = hasStats;
			// Resetting the toggle also sets EnableStatistics to false through its setter.
			// EnableStatistics must therefore be assigned after this line, or the reset would
			// overwrite it.
			ForceRecalculate = false;

			// set the calculate button text
			EnableStatistics = hasStats ? needsUpdate : numFiles > 0;
			// With existing statistics, the button reads Update and is enabled only when they are
			// out of date. Without statistics it reads Calculate and is enabled when the dataset
			// has at least one file. For example, NUM_FILES 0 gives a disabled Calculate button.
			StatsCaption = hasStats ? LASPropertyPagesRes.Update : LASPropertyPagesRes.Calculate;

			//
			// returns stats
			//
			LasUtils.LoadReturnsStats(propertySet, ReturnsCollection, _returnsCollectionLock);

			//
			// class codes stats
			//
			LasSchema currentSchema = await GetLasSchemaForDatasetPropertyPage();
			// The current schema supplies the class code labels, so rows match the schema selected
			// on the page.
			LasUtils.LoadClassCodesStats(propertySet, ClassCodesCollection, _classCodesCollectionLock, currentSchema);

			//
			// attributes stats
			//
			LasUtils.LoadAttributesStats(propertySet, AttributesCollection, _attributesCollectionLock);

			//
			// class flags stats
			//
			if (propertySet.ContainsKey("SPECIAL_POINTS"))
			{
				// The value must be a two-dimensional object array. Any other shape yields null
				// and leaves the class flag list empty.
				var values = propertySet.GetValue("SPECIAL_POINTS") as object[,];
				if (values != null)
				{
					lock (_classFlagsCollectionLock)
					{
						string valueAsString = null;

						// Each row becomes one item. Column 0 holds the numeric class flag, and
						// the other columns are set by their index. For example, row {"2", "150"}
						// parses 2 and stores the label for class flag 2 at index 0, then stores
						// "150" at index 1.
						long classFlag = 1;
						for (int row = 0; row < values.GetLength(0); row++) // corresponds to class flag
						{
							StatsClassFlagItem item = new StatsClassFlagItem();
							for (int attr = 0; attr < values.GetLength(1); attr++) // corresponds to attributes
							{
								// Null cells are skipped, so the matching item property keeps its
								// default.
								if (values[row, attr] != null)
								{
									valueAsString = Convert.ToString(values[row, attr]);
									// If column 0 does not parse as a long, the raw string is kept
									// instead of a label.
									if (attr == 0 // the first array element is actually the class flag
										&& long.TryParse(valueAsString, out classFlag))
									{
										valueAsString = LasUtils.GetClassFlagLabel((LasClassFlag)classFlag);
									}

									item.SetPropsFromIndex(attr, valueAsString);
								}
							}
							ClassFlagsCollection.Add(item);
						}
					}
				}
			}

			//
			// status notes
			//
			int numBadFiles = 0;
			// Notes follow the same priority as the warnings: bad files first, then out-of-date,
			// then up-to-date statistics. With no statistics the notes are empty.
			if (propertySet.ContainsKey("NUM_BAD_FILES"))
				numBadFiles = Convert.ToInt32(propertySet.GetValue("NUM_BAD_FILES"));

			if (numBadFiles > 0)
				StatusNotes = string.Format(LASPropertyPagesRes.StatsNotes, numBadFiles);
			else if (hasStats && needsUpdate)
				StatusNotes = LASPropertyPagesRes.StatsNotesOutOfDate;
			else if (hasStats)
				StatusNotes = LASPropertyPagesRes.StatsNotesUpToDate;
			else
				StatusNotes = string.Empty;
		}

		/// <summary>
		/// The flag is changed only while TrackingIsModifiedFlag holds, that is, when the LAS file
		/// selected state is not active.
		/// </summary>
		internal void SetIsModified(bool modified)
		{
			if (TrackingIsModifiedFlag)
				IsModified = modified;
		}

		private bool TrackingIsModifiedFlag => !ArcGIS.Desktop.Framework.FrameworkApplication.State.Contains("esri_analyst3D_lasFileSelectedState");

		/// <summary>
		/// Only the class code rows are rebuilt here. Returns, attributes, class flags, notes and
		/// the unsupported flag keep their current values.
		/// </summary>
		protected override async Task OnSelectedLasSchemaChanged(LasSchema newSchema)
		{
			try
			{
				// NOTE: as of ArcGIS3.1, the statistics are no longer tied the currently selected schema
				//       so just modify the labels for the class codes to match the new selected schema
				INativePropertySet propertySet = await Analyst3DDatasetHelper.GetLasDatasetStatsAsync(DatasetInterop);
				// Handled the same way as in CalculateProperties, except that
				// _isUnsupportedDataType is not updated here.
				if (propertySet == null)
				{
					// the dataset stats should always be available... If unsupported by the datasource, then the data type is the problem
					ShowView = false;
					PushErrorMessage(Analyst3DRes.Error_UnsupportedDataType, showMessageBox: true, showInMessageList: false);
					return;
				}

				// update class codes
				LasUtils.LoadClassCodesStats(propertySet, ClassCodesCollection, _classCodesCollectionLock, newSchema);
			}
			catch (Exception ex)
			{
				// Errors are logged to trace only, and the existing class code rows stay as they
				// were.
				ExceptionLoggingUtility.LogExceptionToTrace(ex, "DatasetStatisticsViewModel", "OnSelectedLasSchemaChanged");
			}
		}
		#endregion
	}
}
