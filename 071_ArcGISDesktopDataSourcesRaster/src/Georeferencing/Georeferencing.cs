/*
 * Drives a save-as dialog that writes the current georeferencing edit session to a new raster
 * dataset, and declares three framework events about control points and georeferencing defaults.
 * The view model's constructor seeds an output name, Initialize reads cell size and NoData from
 * the current edit session and fills the format and resampling lists, and the Format setter
 * cascades into the compression list and the name's extension. OnClickBrowse can switch the target
 * to a geodatabase, which blanks the format and drops the extension. OnOK reconciles the name with
 * the format, checks the folder and any existing file, packs the settings into a property set and
 * awaits SaveAsAsync. The event classes are static wrappers that register, unregister and
 * broadcast through FrameworkApplication.EventAggregator.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ArcGIS.Core.Events;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
	/// <summary>
	/// Bindable state for the save-as dialog; setters go through SetProperty so the view is
	/// notified, and several setters (Format, CompressionMethod) also update other properties as a
	/// side effect.
	/// </summary>
	internal class SaveAsDatasetViewModel : ViewModelBase
	{
		/// <summary>
		/// Stays null until OnOK finishes SaveAsAsync, then becomes true; a failed or declined save
		/// leaves it unchanged.
		/// </summary>
		private bool? _dialogResult;
		private double _cellSize;
		/// <summary>
		/// Kept as the string read from the raster properties and passed back unchanged as
		/// NoDataValue in OnOK.
		/// </summary>
		private string _noDataValue;

		private string _title = LocalResources.RasterResources.SaveAs;
		private ObservableCollection<KeyValuePair<string, string>> _formats = new ObservableCollection<KeyValuePair<string, string>>();
		private ObservableCollection<KeyValuePair<string, string>> _compressionMethods = new ObservableCollection<KeyValuePair<string, string>>();
		private ObservableCollection<string> _resamplingMethods = new ObservableCollection<string>();
		private string _location = string.Empty;
		private string _name = string.Empty;
		private string _format = string.Empty;
		private string _resamplingMethod = string.Empty;
		private string _compressionMethod = string.Empty;
		/// <summary>
		/// Starting quality of 75; only bindings change it, and OnOK always sends it, whether or
		/// not the quality control is enabled.
		/// </summary>
		private double _compressionQuality = 75;
		private bool _isCompressionMethodEnabled = true;
		private bool _isCompressionQualityEnabled = true;
		private bool _isFormatsEnabled = true;
		private DelayedInvoker _delayedInvoker = new DelayedInvoker(5);

		/// <summary>
		/// Format key to file extension; keys must match the keys added in PopulateFormats, because
		/// the Format setter and OnOK look up _format here, and GRID maps to an empty extension so
		/// its output name carries none.
		/// </summary>
		private Dictionary<string, string> _formatExt = new Dictionary<string, string>();

		/// <summary>
		/// Example: defaultName "scan.tif" with outputLocation "C:\out" gives Name
		/// "scan_rectified.tif"; with "C:\out.gdb" the name stays "scan_rectified"; with an empty
		/// location, Location stays empty until Initialize fills it in.
		/// </summary>
		public SaveAsDatasetViewModel(string outputLocation, string defaultName)
		{
			// set the default values
			Name = System.IO.Path.GetFileNameWithoutExtension(defaultName) + "_rectified";
			if (!String.IsNullOrEmpty(outputLocation))
			{
				Location = outputLocation;
				// The .gdb test ignores case, so ".GDB" also keeps the name without an extension.
				if (!(System.IO.Path.GetExtension(outputLocation).Equals(".gdb", StringComparison.OrdinalIgnoreCase)))
				{
					Name = System.IO.Path.ChangeExtension(Name, ".tif");
				}
			}
			// Dictionary.Add throws on a duplicate key, so each format may appear only once in
			// this table.
			_formatExt.Add("BMP", ".bmp");
			_formatExt.Add("ENVI", ".dat");
			_formatExt.Add("BIL", ".bil");
			_formatExt.Add("BIP", ".bip");
			_formatExt.Add("BSQ", "bsq");
			_formatExt.Add("GIF", ".gif");
			_formatExt.Add("GRID", "");
			_formatExt.Add("IMAGINE Image", ".img");
			_formatExt.Add("JP2", ".jp2");
			_formatExt.Add("JPG", ".jpg");
			_formatExt.Add("PNG", ".png");
			_formatExt.Add("TIFF", ".tif");
		}

		public ObservableCollection<KeyValuePair<string, string>> Formats
		{
			get { return _formats; }
			set { SetProperty(ref _formats, value, () => Formats); }
		}

		public ObservableCollection<KeyValuePair<string, string>> CompressionMethods
		{
			get { return _compressionMethods; }
			set { SetProperty(ref _compressionMethods, value, () => CompressionMethods); }
		}

		public ObservableCollection<string> ResamplingMethods
		{
			get { return _resamplingMethods; }
			set { SetProperty(ref _resamplingMethods, value, () => ResamplingMethods); }
		}

		public string Location
		{
			get { return _location; }
			set { SetProperty(ref _location, value, () => Location); }
		}

		public string Name
		{
			get { return _name; }
			set { SetProperty(ref _name, value, () => Name); }
		}

		/// <summary>
		/// The setter stores the value first, because PopulateCompressionMethods reads Format, and
		/// then rebuilds Name's extension from _formatExt.
		/// </summary>
		public string Format
		{
			get { return _format; }
			set 
			{ 
				SetProperty(ref _format, value, () => Format);
				PopulateCompressionMethods();
				string extension;
				// An unknown key, such as the empty format set for a geodatabase, leaves extension
				// null, which takes the strip-extension branch below.
				_formatExt.TryGetValue(_format, out extension);
				if (String.IsNullOrEmpty(extension))
				{
					// Example: "scan_rectified.tif" becomes "scan_rectified";
					// GetFileNameWithoutExtension also drops any folder part typed into the name.
					Name = System.IO.Path.GetFileNameWithoutExtension(_name);
				}
				else
				{
					// Example: Name "scan_rectified.tif" and Format "PNG" give
					// "scan_rectified.png".
					Name = System.IO.Path.ChangeExtension(System.IO.Path.GetFileNameWithoutExtension(_name), extension);
				}
			}
		}

		public string ResamplingMethod
		{
			get { return _resamplingMethod; }
			set { SetProperty(ref _resamplingMethod, value, () => ResamplingMethod); }
		}

		/// <summary>
		/// Read only inside this class, by OnOK; Initialize sets it from the raster's "CellSize"
		/// property.
		/// </summary>
		public double CellSize
		{
			private get { return _cellSize; }
			set { SetProperty(ref _cellSize, value, () => CellSize); }
		}

		public string NoDataValue
		{
			private get { return _noDataValue; }
			set { SetProperty(ref _noDataValue, value, () => NoDataValue); }
		}

		/// <summary>
		/// Quality is enabled only for the JPEG and YCbCr keys; PopulateCompressionMethods sets the
		/// quality flag again right after assigning this, so after a format change its rule wins.
		/// </summary>
		public string CompressionMethod
		{
			get { return _compressionMethod; }
			set 
			{
				SetProperty(ref _compressionMethod, value, () => CompressionMethod);
				// CompareTo here is a culture-aware comparison used as an equality test on the
				// internal keys, not on the display text.
				if (_compressionMethod.CompareTo("JPEG") == 0 || _compressionMethod.CompareTo("YCbCr") == 0)
				{
					IsCompressionQualityEnabled = true;
				}
				else
				{
					IsCompressionQualityEnabled = false;
				}
			}
		}

		public double CompressionQuality
		{
			private get { return _compressionQuality; }
			set
			{
				SetProperty(ref _compressionQuality, value, () => CompressionQuality);
			}
		}

		/// <summary>
		/// True only when the chosen format offers more than one compression choice (IMAGINE Image,
		/// GRID, TIFF, or any format while formats are disabled).
		/// </summary>
		public bool IsCompressionMethodEnabled
		{
			private get { return _isCompressionMethodEnabled; }
			set { SetProperty(ref _isCompressionMethodEnabled, value, () => IsCompressionMethodEnabled); }
		}

		public bool IsCompressionQualityEnabled
		{
			private get { return _isCompressionQualityEnabled; }
			set { SetProperty(ref _isCompressionQualityEnabled, value, () => IsCompressionQualityEnabled); }
		}

		/// <summary>
		/// Cleared when a geodatabase folder is browsed to; while false, PopulateCompressionMethods
		/// offers the TIFF compression list for the empty format.
		/// </summary>
		public bool IsFormatsEnabled
		{
			private get { return _isFormatsEnabled; }
			set { SetProperty(ref _isFormatsEnabled, value, () => IsFormatsEnabled); }
		}

		/// <summary>
		/// async void: callers cannot await it, and any exception, including a failed property
		/// read, is only traced, leaving the remaining defaults unset.
		/// </summary>
		public async void Initialize()
		{
			// get the current values from the georef layer
			try
			{
				INativePropertySet properties = await DataSourcesRasterModule.GeoreferencingEditor.GetRasterPropsAsync(DataSourcesRasterModule.GeoreferencingEditor.CurrentEditSession);
				// Cast by unboxing, so it works only when the stored object is a boxed double; a
				// missing value leaves CellSize at 0.
				object objectRetVal = properties.GetValue("CellSize");
				if (objectRetVal != null)
					CellSize = (double)objectRetVal;

				ResamplingMethod = properties.GetValue("ResamplingMethod") as string;
				NoDataValue = properties.GetValue("NoDataValue") as string;

				// populate the combo boxes
				if (string.IsNullOrEmpty(Location))
					Location = ArcGIS.Desktop.Core.Project.Current.HomeFolderPath;
				// PopulateFormats ends by selecting TIFF, which rewrites Name to a .tif extension;
				// this must run before the unique-name step below so that step sees the final
				// extension.
				PopulateFormats();
				PopulateResamplingMethods();

				// Splits Name into base and extension and asks
				// DataSourcesRasterUtils.GetUniqueFileName for a name within Location.
				Name = DataSourcesRasterUtils.GetUniqueFileName(Location, System.IO.Path.GetFileNameWithoutExtension(_name), System.IO.Path.GetExtension(_name));
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(String.Format("SaveAsDatasetViewModel : {0}", e.Message));
			}
		}

		/// <summary>
		/// Each pair is the internal format key, which is used in _formatExt,
		/// PopulateCompressionMethods and the saved properties, plus the localized label shown to
		/// the user.
		/// </summary>
		private void PopulateFormats()
		{
			Formats.Clear();

			Formats.Add(new KeyValuePair<string, string>("BMP", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatBMP));
			Formats.Add(new KeyValuePair<string, string>("ENVI", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatENVI));
			Formats.Add(new KeyValuePair<string, string>("BIL", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatBIL));
			Formats.Add(new KeyValuePair<string, string>("BIP", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatBIP));
			Formats.Add(new KeyValuePair<string, string>("BSQ", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatBSQ));
			Formats.Add(new KeyValuePair<string, string>("GIF", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatGIF));
			Formats.Add(new KeyValuePair<string, string>("GRID", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatGRID));
			Formats.Add(new KeyValuePair<string, string>("IMAGINE Image", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatIMG));
			Formats.Add(new KeyValuePair<string, string>("JP2", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatJP2));
			Formats.Add(new KeyValuePair<string, string>("JPG", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatJPG));
			Formats.Add(new KeyValuePair<string, string>("PNG", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatPNG));
			Formats.Add(new KeyValuePair<string, string>("TIFF", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageFormatTIFF));
			// Goes through the Format setter, so the compression list and Name's extension are
			// rebuilt as well.
			Format = "TIFF";
		}

		/// <summary>
		/// Builds a new collection instead of clearing the old one, so the ResamplingMethods setter
		/// raises a change notification.
		/// </summary>
		private void PopulateResamplingMethods()
		{
			List<string> resamplingMethods = new List<string>();
			resamplingMethods.Add(Desktop.DataSourcesRaster.LocalResources.RasterResources.ResamplingTypeNearestLabel);
			resamplingMethods.Add(Desktop.DataSourcesRaster.LocalResources.RasterResources.ResamplingTypeBilinearLabel);
			resamplingMethods.Add(Desktop.DataSourcesRaster.LocalResources.RasterResources.ResamplingTypeCubicLabel);
			ResamplingMethods = new ObservableCollection<string>(resamplingMethods);
			// ResamplingMethod holds a localized label, and OnOK passes that label as
			// ResampleType.
			ResamplingMethod = Desktop.DataSourcesRaster.LocalResources.RasterResources.ResamplingTypeNearestLabel;
		}

		/// <summary>
		/// Rebuilds the compression choices for the current Format, resets the method to "UnKnown",
		/// then sets the quality flag from the format; a failure is traced and leaves the list
		/// partly filled.
		/// </summary>
		private void PopulateCompressionMethods()
		{
			try
			{
				CompressionMethods.Clear();

				// IMAGINE Image and GRID are tested first; the TIFF branch also catches any format
				// while IsFormatsEnabled is false, which is how the empty geodatabase format gets
				// the full list.
				if (Format.CompareTo("IMAGINE Image") == 0 || Format.CompareTo("GRID") == 0)
				{
					CompressionMethods.Add(new KeyValuePair<string, string>("UnKnown", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionNone));
					CompressionMethods.Add(new KeyValuePair<string, string>("RLE", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionRLE));
					IsCompressionMethodEnabled = true;
				}
				else if (Format.CompareTo("TIFF") == 0 || IsFormatsEnabled == false)
				{
					CompressionMethods.Add(new KeyValuePair<string, string>("UnKnown", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionNone));
					CompressionMethods.Add(new KeyValuePair<string, string>("JPEG", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionJPG));
					CompressionMethods.Add(new KeyValuePair<string, string>("JPEG2000", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionJPG2000));
					CompressionMethods.Add(new KeyValuePair<string, string>("LZW", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionLZW));
					CompressionMethods.Add(new KeyValuePair<string, string>("PackBits", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionPackBits));
					CompressionMethods.Add(new KeyValuePair<string, string>("RLE", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionRLE));
					CompressionMethods.Add(new KeyValuePair<string, string>("CCITT Group 3", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionCCITTG3));
					CompressionMethods.Add(new KeyValuePair<string, string>("CCITT Group 4", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionCCITTG4));
					CompressionMethods.Add(new KeyValuePair<string, string>("CCITT (1D)", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionCCITT1D));
					CompressionMethods.Add(new KeyValuePair<string, string>("YCbCr", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionYCbCr));
					IsCompressionMethodEnabled = true;
				}
				else if (Format.CompareTo("GIF") == 0)
				{
					CompressionMethods.Add(new KeyValuePair<string, string>("LZW", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionLZW));
					IsCompressionMethodEnabled = false;
				}
				else if (Format.CompareTo("JPG") == 0)
				{
					CompressionMethods.Add(new KeyValuePair<string, string>("JPEG", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionJPG));
					IsCompressionMethodEnabled = false;
				}
				else if (Format.CompareTo("JP2") == 0)
				{
					CompressionMethods.Add(new KeyValuePair<string, string>("JPEG2000", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionJPG2000));
					IsCompressionMethodEnabled = false;
				}
				else if (Format.CompareTo("PNG") == 0)
				{
					CompressionMethods.Add(new KeyValuePair<string, string>("LZ77", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionLZ77));
					IsCompressionMethodEnabled = false;
				}
				else
				{
					CompressionMethods.Add(new KeyValuePair<string, string>("UnKnown", Desktop.DataSourcesRaster.LocalResources.RasterResources.ImageCompressionNone));
					IsCompressionMethodEnabled = false;
				}
				// Assigned whatever branch ran; this goes through the CompressionMethod setter,
				// whose quality flag is overwritten just below.
				CompressionMethod = "UnKnown";

				// for JPEG
				if (Format.CompareTo("JPG") == 0 || Format.CompareTo("JP2") == 0)
				{
					IsCompressionQualityEnabled = true;
				}
				else
				{
					IsCompressionQualityEnabled = false;
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(String.Format("SaveAsDatasetViewModel : {0}", e.Message));
			}
		}

		/// <summary>
		/// Lets the user pick a workspace folder; only a folder that exists changes anything, and a
		/// .gdb folder also switches the dialog into no-format mode.
		/// </summary>
		private void OnClickBrowse()
		{
			try
			{
				var bfc = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment("esri_browseDialogFilters_workspaces_all");
				bfc.InitialLocation = Location;
				bfc.Title = Desktop.DataSourcesRaster.LocalResources.GeoreferencingResources.Location;
				bfc.IsMultipleSelect = false;
				bfc.IsSaveMode = false;
				bfc.SaveLocation = true;
				var browseWindow = ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(bfc);

				// A null result and a false result both mean the dialog was dismissed without a
				// choice.
				if (!(browseWindow.HasValue && browseWindow.Value))
					return;

				Core.Item item = bfc.SelectedItems.FirstOrDefault();
				// With no selected item, path is null, and Directory.Exists(null) returns false,
				// so the method changes nothing.
				string path = item?.Path;

				if (System.IO.Directory.Exists(path))
				{
					if (System.IO.Path.GetExtension(path).Equals(".gdb", StringComparison.OrdinalIgnoreCase))
					{
						// IsFormatsEnabled must be cleared before Format is set, so that the
						// Format setter's compression rebuild takes the TIFF-list branch; the
						// empty format also strips Name's extension.
						IsFormatsEnabled = false;
						Format = "";
					}
					else if (!IsFormatsEnabled)
					{
						IsFormatsEnabled = true;
						Format = "TIFF";
					}
					Location = path;
				}
			}
			catch (Exception e)
			{
				System.Diagnostics.Trace.WriteLine(String.Format("SaveAsDatasetViewModel : {0}", e.Message));
			}
		}

		/// <summary>
		/// async void: exceptions from the checks or from SaveAsAsync are caught below, traced and
		/// shown in an error box, and DialogResult stays unset, so the dialog remains open for
		/// another try.
		/// </summary>
		public async void OnOK()
		{
			try
			{
				INativePropertySet properties = DataSourcesRasterModule.RasterTypeService.CreateNativePropertySet();

				// in case the file extension was edited
				string extension;
				// An empty or unknown format, such as a geodatabase target, is treated as needing
				// no extension.
				if (!_formatExt.TryGetValue(_format, out extension))
					extension = string.Empty;
				// Example: a hand-edited "scan.jpeg" with Format TIFF becomes "scan.tif";
				// "scan.tif" with an empty format becomes "scan", because ChangeExtension with
				// null removes the extension; a matching extension is left as typed.
				if (!System.IO.Path.GetExtension(_name).Equals(extension, StringComparison.OrdinalIgnoreCase))
				{
					Name = System.IO.Path.ChangeExtension(System.IO.Path.GetFileNameWithoutExtension(_name), String.IsNullOrEmpty(extension) ? null : extension);
				}

				// Built after the name is reconciled, so the overwrite test and TargetLocation use
				// the final file name.
				string saveAsDataSource = System.IO.Path.Combine(Location, Name);

				// check if a file with same name exists, if so confirm overwrite
				bool saveDatasetClicked = true;
				// check if location exists
				if (!System.IO.Directory.Exists(Location))
				{
					Desktop.Internal.Framework.DialogManager.ShowMessageBox(LocalResources.GeoreferencingResources.InvalidWorkspace, 
						Desktop.DataSourcesRaster.LocalResources.RasterResources.Warning, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
					saveDatasetClicked = false;
				}
				else if (System.IO.File.Exists(saveAsDataSource))
				{
					System.Windows.MessageBoxResult messageBoxResult = Desktop.Internal.Framework.DialogManager.ShowMessageBox(LocalResources.GeoreferencingResources.FileExists, null, System.Windows.MessageBoxButton.YesNoCancel, System.Windows.MessageBoxImage.Question);
					saveDatasetClicked = (messageBoxResult == System.Windows.MessageBoxResult.Yes);
				}
				if (saveDatasetClicked == true)
				{
					// Format and CompressionType receive the internal keys (such as "TIFF" or
					// "LZW"), while ResampleType receives the localized resampling label.
					properties.AddKeyValue("TargetLocation", saveAsDataSource);
					properties.AddKeyValue("Name", Name);
					properties.AddKeyValue("CellSize", CellSize);
					properties.AddKeyValue("Format", Format);
					properties.AddKeyValue("CompressionType", CompressionMethod);
					properties.AddKeyValue("CompressionQuality", CompressionQuality);
					properties.AddKeyValue("NoDataValue", NoDataValue);
					properties.AddKeyValue("ResampleType", ResamplingMethod);

					// The path, folder and format are passed separately as well as inside the
					// property set.
					await DataSourcesRasterModule.GeoreferencingEditor.CurrentEditSession.SaveAsAsync(saveAsDataSource, Location, Format, properties);

					// Reached only after the awaited save completes without throwing.
					DialogResult = true;
				}
			}
			catch (Exception exc)
			{
				System.Diagnostics.Trace.WriteLine(@"---------- Begin: SaveAsDatasetViewModel.OnOK ---------------");
				System.Diagnostics.Trace.WriteLine(exc.Message);
				System.Diagnostics.Trace.WriteLine(@"---------- End: SaveAsDatasetViewModel.OnOK ---------------");
				Desktop.Internal.Framework.DialogManager.ShowMessageBox(exc.Message, Desktop.DataSourcesRaster.LocalResources.RasterResources.Error, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
			}
		}

		public bool? DialogResult
		{
			get { return _dialogResult; }
			set { SetProperty(ref _dialogResult, value, () => DialogResult); }
		}
	}
}

namespace ArcGIS.Desktop.DataSourcesRaster.Georeferencing
{
	/// <summary>
	/// Payload of a control-point change: the session it belongs to, the kind of change and the
	/// affected point IDs, each set once in the constructor.
	/// </summary>
	internal sealed class ControlPointsChangedEventArgs : EventArgs
	{
		public string SessionID { get; private set; }

		public esriControlPointsChangeType ChangeType { get; private set; }
		public ReadOnlyCollection<int> ControlPointIDs { get; private set; }

		public ControlPointsChangedEventArgs(string sessionId, esriControlPointsChangeType type, ReadOnlyCollection<int> cpIDs)
		{
			ChangeType = type;
			SessionID = sessionId;
			ControlPointIDs = cpIDs;
		}
	}

	/// <summary>
	/// Every helper looks up the single event instance from FrameworkApplication.EventAggregator on
	/// each call instead of caching it.
	/// </summary>
	internal sealed class ControlPointsChangedEvent : CompositePresentationEvent<ControlPointsChangedEventArgs>
	{
		/// <summary>
		/// Returns the token that the token overload of Unsubscribe expects; keepSubscriberAlive is
		/// passed through to Register as given.
		/// </summary>
		public static SubscriptionToken Subscribe(
			Action<ControlPointsChangedEventArgs> action,
			bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.
				GetEvent<ControlPointsChangedEvent>().
				Register(action, keepSubscriberAlive);
		}
		/// <summary>
		/// Unregisters by the same delegate instance given to Subscribe.
		/// </summary>
		public static void Unsubscribe(Action<ControlPointsChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<ControlPointsChangedEvent>().
				Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<ControlPointsChangedEvent>().
				Unregister(token);
		}
		public static void Publish(ControlPointsChangedEventArgs args)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<ControlPointsChangedEvent>().
				Broadcast(args);
		}
		/// <summary>
		/// Wraps the three values in a new args object before broadcasting.
		/// </summary>
		public static void Publish(
			string sessionId,
			esriControlPointsChangeType type,
			ReadOnlyCollection<int> cpIDs)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<ControlPointsChangedEvent>().
				Broadcast(new ControlPointsChangedEventArgs(sessionId, type, cpIDs));
		}
	}

	/// <summary>
	/// Payload carrying the session ID and the IDs of the control points now selected.
	/// </summary>
	internal sealed class ControlPointsSelectionEventArgs : EventArgs
	{
		public string SessionID { get; private set; }
		public ReadOnlyCollection<int> Selection { get; private set; }

		public ControlPointsSelectionEventArgs(string sessionId, ReadOnlyCollection<int> selection)
		{
			SessionID = sessionId;
			Selection = selection;
		}
	}

	/// <summary>
	/// Same static wrapper pattern as ControlPointsChangedEvent, carrying selection payloads.
	/// </summary>
	internal sealed class ControlPointsSelectionEvent : CompositePresentationEvent<ControlPointsSelectionEventArgs>
	{
		public static SubscriptionToken Subscribe(
			Action<ControlPointsSelectionEventArgs> action,
			bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.
				GetEvent<ControlPointsSelectionEvent>().
				Register(action, keepSubscriberAlive);
		}
		public static void Unsubscribe(Action<ControlPointsSelectionEventArgs> action)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<ControlPointsSelectionEvent>().
				Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<ControlPointsSelectionEvent>().
				Unregister(token);
		}
		public static void Publish(ControlPointsSelectionEventArgs args)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<ControlPointsSelectionEvent>().
				Broadcast(args);
		}
		public static void Publish(string sessionId, ReadOnlyCollection<int> selection)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<ControlPointsSelectionEvent>().
				Broadcast(new ControlPointsSelectionEventArgs(sessionId, selection));
		}
	}

	/// <summary>
	/// Carries no data; only the fact that the event was raised matters.
	/// </summary>
	internal sealed class GeorefDefaultsChangedEventArgs : EventArgs
	{
		public GeorefDefaultsChangedEventArgs()
		{
		}

	}

	/// <summary>
	/// Same static wrapper pattern; the parameterless Publish broadcasts a new empty args object.
	/// </summary>
	internal sealed class GeorefDefaultsChangedEvent : CompositePresentationEvent<GeorefDefaultsChangedEventArgs>
	{
		public static SubscriptionToken Subscribe(
			Action<GeorefDefaultsChangedEventArgs> action,
			bool keepSubscriberAlive = false)
		{
			return FrameworkApplication.EventAggregator.
				GetEvent<GeorefDefaultsChangedEvent>().
				Register(action, keepSubscriberAlive);
		}
		public static void Unsubscribe(Action<GeorefDefaultsChangedEventArgs> action)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<GeorefDefaultsChangedEvent>().
				Unregister(action);
		}
		public static void Unsubscribe(SubscriptionToken token)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<GeorefDefaultsChangedEvent>().
				Unregister(token);
		}
		public static void Publish(GeorefDefaultsChangedEventArgs args)
		{
			FrameworkApplication.EventAggregator.
				GetEvent<GeorefDefaultsChangedEvent>().
				Broadcast(args);
		}
		public static void Publish()
		{
			FrameworkApplication.EventAggregator.
				GetEvent<GeorefDefaultsChangedEvent>().
				Broadcast(new GeorefDefaultsChangedEventArgs());
		}
	}
}
