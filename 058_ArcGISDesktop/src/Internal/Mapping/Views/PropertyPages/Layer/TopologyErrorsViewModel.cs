using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Desktop.Internal.Mapping.PropertyPages;
using ArcGIS.Desktop.Internal.Models.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Mapping.Views.PropertyPages.Layer
{
	/// <summary>
	/// Represents a topology error.  The properties correspond the required columns
	/// returned from the Catalog TopologyErrors table.
	/// </summary>
	class TopologyErrorModel : ViewModelBase
	{
		#region private datamembers
		/// <summary>
		/// Each property raises a change notification through SetProperty. ErrorsToCSV exports
		/// every public property of this type by reflection, so adding one adds a CSV column.
		/// </summary>
		private string _featureClass1;
		private string _subtype1;
		private string _ruleName;
		private string _featureClass2;
		private string _subtype2;
		private int _numErrors;
		private int _numExceptions;
		#endregion

		#region public properties
		public string FeatureClass1
		{
			get
			{
				return _featureClass1;
			}
			set
			{
				SetProperty(ref _featureClass1, value, () => FeatureClass1);
			}
		}
		public string Subtype1
		{
			get
			{
				return _subtype1;
			}
			set
			{
				SetProperty(ref _subtype1, value, () => Subtype1);
			}
		}
		public string RuleName
		{
			get
			{
				return _ruleName;
			}
			set
			{
				SetProperty(ref _ruleName, value, () => RuleName);
			}
		}
		public string FeatureClass2
		{
			get
			{
				return _featureClass2;
			}
			set
			{
				SetProperty(ref _featureClass2, value, () => FeatureClass2);
			}
		}
		public string Subtype2
		{
			get
			{
				return _subtype2;
			}
			set
			{
				SetProperty(ref _subtype2, value, () => Subtype2);
			}
		}
		public int ErrorCount
		{
			get { return _numErrors; }
			set
			{
				SetProperty(ref _numErrors, value, () => ErrorCount);
			}
		}
		public int ExceptionCount
		{
			get { return _numExceptions; }
			set
			{
				SetProperty(ref _numExceptions, value, () => ExceptionCount);
			}
		}
		#endregion
	}

	/// <summary>
	/// View Model class for the "Error" tab in a Topology Layer Properties UI.
	/// </summary>
	internal class TopologyErrorsViewModel : LayerPropertyPage
	{
		// The layer whose properties are shown
		private ArcGIS.Desktop.Mapping.Layer _layer;

		// mini MVVM data members
		private ObservableCollection<TopologyErrorModel> _errors;		// Topology Errors

		private bool _showErrors;
		private bool _canGenerateSummary = true;
		private bool _canExportToFile;

		/// <summary>
		/// Topology Errors summary
		/// </summary>
		public ObservableCollection<TopologyErrorModel> Errors => _errors;

		/// <summary>
		/// If we should be showing errors
		/// </summary>
		public bool ShowErrors
		{
			get
			{
				return _showErrors;
			}
			set
			{
				SetProperty(ref _showErrors, value, () => ShowErrors);
			}
		}

		/// <summary>
		/// Determines if the Generate Summary button should be enabled
		/// </summary>
		public bool CanGenerateSummary
		{
			get
			{
				return _canGenerateSummary;
			}
			set
			{
				SetProperty(ref _canGenerateSummary, value, () => CanGenerateSummary);
			}
		}

		/// <summary>
		/// Determines if the Export To File button should be enabled
		/// </summary>
		public bool CanExportToFile
		{
			get
			{
				return _canExportToFile;
			}
			set
			{
				SetProperty(ref _canExportToFile, value, () => CanExportToFile);
			}
		}

		public TopologyErrorsViewModel() : base()
		{
			_exportToFile = new RelayCommand(async () =>
			{ await ExportToFile(); },
				() => true,
				true,
				true);

			_generateSummary = new RelayCommand(async () =>
			{ await GenerateSummary(); },
				() => true,
				true,
				true);
		}

		/// <summary>
		/// The finalizer disconnects both commands that the constructor created.
		/// </summary>
		~TopologyErrorsViewModel()
		{
			// Remove event handlers

			_exportToFile.Disconnect();
			_generateSummary.Disconnect();
		}

		#region Commands
		private RelayCommand _exportToFile;
		public System.Windows.Input.ICommand OnExportToFile
		{
			get { return _exportToFile; }
		}

		private RelayCommand _generateSummary;
		public System.Windows.Input.ICommand OnGenerateSummary
		{
			get { return _generateSummary; }
		}
		#endregion

		/// <summary>
		/// Export the errors to a .csv file
		/// </summary>
		/// <returns></returns>
		private async Task ExportToFile()
		{
			if (_errors == null)
				return;

			BrowseEnvironment browser = new BrowseEnvironment("esri_browseDialogFilters_textFiles_csv");

			browser.Title = TopologyLayerRes.ExportToFile;
			browser.OverwritePrompt = true;
			browser.IsSaveMode = true;				//this is a save dialog
			browser.SaveLocation = true;			//allow user to specify a location
			browser.IsMultipleSelect = false;			//MultipleSelect not supported in Save Dialogs
			browser.FileExtension = ".csv";

			bool? result = BrowseDialog.ShowDialog(browser);
			if (result.HasValue && result.Value)
			{
				// verify that the output location is valid
				string output = string.Empty;
				string newLocation = browser.SelectedText;
				// An invalid name ends the export silently, with no message shown.
				if (Util.IsValidName(newLocation, false))
				{
					output = newLocation;
				}
				else
				{
					return;
				}

				// convert the errors to csv
				var csvText = ErrorsToCSV();

				// convert the csv string to byte array for writing to the output csv file
				byte[] buffer = Encoding.Unicode.GetPreamble().Concat(Encoding.Unicode.GetBytes(csvText)).ToArray();

				try
				{
					// FileMode.Create truncates an existing file. The dialog's OverwritePrompt is
					// what asks the user before that happens.
					using (FileStream SourceStream = new FileStream(output, FileMode.Create,
								FileAccess.Write, FileShare.None, 4096, useAsync: true))
					{
						await SourceStream.WriteAsync(buffer, 0, buffer.Length);
					}
				}
				catch (Exception ex)
				{
					DialogManager.ShowMessageBox(ex.Message, TopologyLayerRes.ExportToFile, MessageBoxButton.OK, MessageBoxImage.Error);
				}
			}
		}

		/// <summary>
		/// Generate the 5 rule summary columns, then iterate the Topology errors for this layer and
		/// add the non-zero count errors to the result list
		/// </summary>
		async Task GenerateSummary()
		{
			// The summary is built at most once per initialization, and InitializeAsync resets
			// _errors to null to allow it again. If retrieval below fails, _errors is reset to null
			// so it can be tried again; if it returns null, _errors stays an empty non-null
			// collection, so later clicks stop here until the page is reinitialized.
			if (_errors != null)
				return;

			// initialize the data structures
			_errors = new ObservableCollection<TopologyErrorModel>();
			ArcGIS.Desktop.Internal.DesktopService.INativePropertySet topologyErrorDetails;
			try
			{
				// The error properties are populated in a thread on the MCT, so we use a call-back approach
				// to accessing them on the UI thread.
				topologyErrorDetails = await ArcGIS.Desktop.Mapping.MappingModule.GetTopologyErrorsPropertiesAsync(
				_layer.ProjectID, _layer.Map.URI, _layer.URI);
			}
			catch (Exception e)
			{
				Trace.WriteLine("--------> TopologyErrorsViewModel : GenerateSummary failed, exception while retrieving topology errors properties: \n" + e);
				_errors = null;
				DialogManager.ShowMessageBox(e.Message, string.Empty, MessageBoxButton.OK, MessageBoxImage.Error);
				return;
			}

			if (topologyErrorDetails == null)
				return;

			// loop thru the rules, create a result entry for each rule that has at least
			// one error or one exception
			int totalErrors = 0;
			int totalExceptions = 0;
			// This is set before the loop, so the grid is marked visible even if every entry is
			// skipped.
			ShowErrors = true;

			// Entries with an empty key, a null value, or a value that is not a nested property
			// set are skipped. Only nested sets become rule rows.
			for (int i = 0; i < topologyErrorDetails.Count(); i++)
			{
				string key;
				object value;
				topologyErrorDetails.GetKeyValue(i, out key, out value);
				if (String.IsNullOrEmpty(key) || value == null)
					continue;

				// "value" is a subset of "rows" returned from the TopologyErrors table,
				// it contains summary information for each rule
				if (!(value is ArcGIS.Desktop.Internal.DesktopService.INativePropertySet summaryRow))
					continue;

				// create a summary information entry for just this rule
				TopologyErrorModel info = new TopologyErrorModel();

				// the RULE value is an int corresponding to the TopologyRuleType enum
				value = summaryRow.GetValue("RULE");
				info.RuleName = TopologyRuleNameGenerator.RuleTypeToName(
					value != null ? Convert.ToString(value) : "");

				value = summaryRow.GetValue("ORIGIN_CLASS_NAME");
				info.FeatureClass1 = value != null ? Convert.ToString(value) : "";

				value = summaryRow.GetValue("ORIGIN_SUBTYPE_NAME");
				info.Subtype1 = value != null ? Convert.ToString(value) : "";

				value = summaryRow.GetValue("DESTINATION_CLASS_NAME");
				info.FeatureClass2 = value != null ? Convert.ToString(value) : "";

				value = summaryRow.GetValue("DESTINATION_SUBTYPE_NAME");
				info.Subtype2 = value != null ? Convert.ToString(value) : "";

				value = summaryRow.GetValue("NUMBER_OF_ERRORS");
				// A missing count is treated as 0. Convert.ToInt32 throws on a non-numeric value,
				// and nothing here catches it.
				info.ErrorCount = value != null ? Convert.ToInt32(value) : 0;
				totalErrors += info.ErrorCount;

				value = summaryRow.GetValue("NUMBER_OF_EXCEPTIONS");
				info.ExceptionCount = value != null ? Convert.ToInt32(value) : 0;
				totalExceptions += info.ExceptionCount;

				// add summary info about this layer
				_errors.Add(info);
			}

			// The totals row reuses the model, putting its label in the FeatureClass2 column and
			// leaving the other text columns null. For example, rules with 3 and 4 errors give a
			// row with ErrorCount 7.
			var totals = new TopologyErrorModel()
			{
				FeatureClass2 = TopologyLayerRes.Totals,
				ErrorCount = totalErrors,
				ExceptionCount = totalExceptions
			};
			_errors.Add(totals);

			CanGenerateSummary = false;
			// The totals row is always added just above, so this is true whenever the method
			// reaches here.
			CanExportToFile = !_errors.IsNullOrEmpty();

			// Errors has no setter, so only an explicit notification makes the grid pick up the
			// new collection.
			NotifyPropertyChanged("CanGenerateSummary");
			NotifyPropertyChanged("CanExportToFile");
			NotifyPropertyChanged("ShowErrors");
			NotifyPropertyChanged("Errors");
		}

		/// <summary>
		/// Conver the error info to a .csv
		/// </summary>
		/// <returns></returns>
		string ErrorsToCSV()
		{
			StringBuilder builder = new StringBuilder();

			// Column order follows what Type.GetProperties returns, which .NET does not promise to
			// be declaration order, so the CSV column order is not fixed by this code.
			PropertyInfo[] properties = typeof(TopologyErrorModel).GetProperties()
				.Where(prop => !String.Equals(prop.Name, "key", StringComparison.InvariantCultureIgnoreCase))
				.ToArray();

			// No header row is written, and values are joined unquoted and unescaped. The totals
			// row is exported last, just as it is shown.
			foreach (var error in Errors)
			{
				var line = String.Join(",", properties.Select(p => p.GetValue(error, null)));
				builder.AppendLine(line);
			}

			return builder.ToString();
		}

		//*******************mini mvvm below ********************

		protected override async Task InitializeAsync()
		{
			try
			{
				await base.InitializeAsync();

				// these 3 are critical and should not fail
				IsInitialized = false; //disable UI while we reset properties.

				// check for what should be impossible failures
				if (LayerPropertiesManager == null || !IsSingleLayer)
					throw new Exception("TopologyErrorsViewModel - Initialize failed");
				if (LayerPropertiesManager.Layers == null || LayerPropertiesManager.Layers.Count < 1)
					throw new Exception("TopologyErrorsViewModel - Initialize failed");

				_layer = LayerPropertiesManager.Layers[0];
				if (_layer == null)
					throw new Exception("TopologyErrorsViewModel - Initialize failed");

				//Set pane's data model values
				_errors = null;
				ShowErrors = false;
				CanGenerateSummary = true;
				CanExportToFile = false;

				NotifyPropertyChanged("Errors");
				NotifyPropertyChanged("ShowErrors");
				NotifyPropertyChanged("CanGenerateSummary");
				NotifyPropertyChanged("CanExportToFile");

				IsInitialized = true;
			}
			catch (Exception ex)
			{
				Trace.WriteLine("--- TopologyErrorsViewModel : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- TopologyErrorsViewModel : end ---");
			}
		}

		protected override void Uninitialize()
		{
			base.Uninitialize();

			IsInitialized = false;
		}
	}
}
