using System;
using System.IO;
using System.Linq;
using ArcGIS.Desktop.FullMotionVideo.LocalResources;
using System.Threading.Tasks;
using System.Windows;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.FullMotionVideo.Local
{
	/// <summary>
	/// Shared helpers of the part; only the members its callers use.
	/// </summary>
	internal static class GeneralUtil
	{
		/// <summary>
		/// A metadata value whose text is a number that is not finite (NaN, infinity: a field the
		/// stream marks out of range) has no valid value to show.
		/// </summary>
		internal static bool IsMISBMetadataValueInvalid(string value)
		{
			return double.TryParse(value, out double number) && !double.IsFinite(number);
		}

		/// <summary>
		/// The colour table a new video's footprint colour is drawn from: the named WPF colours, Transparent
		/// among them (the caller draws again on it).
		/// </summary>
		internal static readonly System.Windows.Media.Color[] GenerateRandomColor =
			typeof(System.Windows.Media.Colors).GetProperties().Select(p => (System.Windows.Media.Color)p.GetValue(null)).ToArray();

		/// <summary>
		/// Runs the function on the UI thread (inline when already there, in test mode or without a
		/// dispatcher) and gives its result as a task.
		/// </summary>
		internal static Task<T> RunOnUIThread<T>(Func<T> function)
		{
			var dispatcher = Application.Current?.Dispatcher;
			if (FrameworkApplication.TestMode || dispatcher == null || dispatcher.CheckAccess())
				return Task.FromResult(function());
			return dispatcher.InvokeAsync(function).Task;
		}

		/// <summary>
		/// Whether the program runs under a debugger (heavy work is then made lighter, as in test mode).
		/// </summary>
		internal static bool GetIsDebugMode() => System.Diagnostics.Debugger.IsAttached;

		/// <summary>Ticks (100 ns) to the nanoseconds the player counts in.</summary>
		internal static long TickToNano(long ticks) => ticks * 100;

		/// <summary>The player's nanoseconds to ticks (100 ns).</summary>
		internal static long NanoToTick(this long nanoseconds) => nanoseconds / 100;

		/// <summary>
		/// A metadata time typed in the format the options set (Settings.DateTimeFormat), read as UTC;
		/// text it does not fit throws.
		/// </summary>
		internal static DateTime ParseUniversal(string text)
		{
			var format = Properties.Settings.Default.DateTimeFormat;
			var styles = System.Globalization.DateTimeStyles.AssumeUniversal | System.Globalization.DateTimeStyles.AdjustToUniversal;
			return string.IsNullOrEmpty(format)
				? DateTime.Parse(text, System.Globalization.CultureInfo.CurrentCulture, styles)
				: DateTime.ParseExact(text, format, System.Globalization.CultureInfo.CurrentCulture, styles);
		}

		/// <summary>
		/// Tells the user that an export or file step failed: the message says whether the path was
		/// not found, not accessible or not valid; clicking the notification copies the error. Other
		/// failures are not path errors and are not reported. True when the failure was reported.
		/// </summary>
		internal static bool NotifyOnException(this Exception e)
		{
			string message;
			switch (e)
			{
				case FileNotFoundException or DirectoryNotFoundException:
					message = FMVNotificationResources.ExportError_Message_NotFound; break;
				case UnauthorizedAccessException:
					message = FMVNotificationResources.ExportError_Message_NoAccess; break;
				case IOException or ArgumentException or NotSupportedException:
					message = FMVNotificationResources.ExportError_Message_Invalid; break;
				default:
					return false;
			}
			FrameworkApplication.AddNotification(new CopyToClipboardNotification
			{
				Title = FMVNotificationResources.ExportError_Title,
				Message = $"{message} {e.Message}",
				CopyTarget = e.ToString()
			});
			return true;
		}

		/// <summary>The browse filters the options page's path boxes browse with.</summary>
		internal const string FilterFolder = "esri_browseDialogFilters_folders";
		internal const string FilterGDB = "esri_browseDialogFilters_geodatabases";
		internal const string FilterMD = "esri_browseDialogFilters_geodatabaseItems_mosaicDataset";

		/// <summary>Browses from the path with the filter; the chosen path, or the path itself when cancelled.</summary>
		internal static string InvokeBrowse(string title, string path, string filter)
		{
			var browser = new ArcGIS.Desktop.Internal.Core.BrowseEnvironment(filter) { Title = title, InitialLocation = path };
			if (ArcGIS.Desktop.Internal.Core.BrowseDialog.ShowDialog(browser) != true)
				return path;
			return browser.SelectedItems.FirstOrDefault()?.Path ?? browser.SelectedText ?? path;
		}

		internal static bool ValidateFolder(string path) => Directory.Exists(path);

		/// <summary>
		/// Tells the user that a stream could not be played from the address (or the file named) given.
		/// </summary>
		internal static void UDPAddressIsInvalidMessage(string address)
		{
			ArcGIS.Desktop.Framework.Dialogs.MessageBox.Show($"{FMVResources.UDPAddressIsInvalid} {address}", FMVResources.RealTimeVideoStream,
				MessageBoxButton.OK, MessageBoxImage.Warning);
		}

		/// <summary>A file geodatabase folder (.gdb) or a database connection file (.sde) that stands.</summary>
		internal static bool ValidateGeodatabase(string path) =>
			!string.IsNullOrEmpty(path) && (Path.GetExtension(path).Equals(".gdb", StringComparison.OrdinalIgnoreCase) ? Directory.Exists(path)
				: Path.GetExtension(path).Equals(".sde", StringComparison.OrdinalIgnoreCase) && File.Exists(path));

		/// <summary>A mosaic dataset stands inside a geodatabase: its parent must be one.</summary>
		internal static bool ValidateMosaicDataset(string path) =>
			!string.IsNullOrEmpty(path) && ValidateGeodatabase(Path.GetDirectoryName(path));
	}
}
