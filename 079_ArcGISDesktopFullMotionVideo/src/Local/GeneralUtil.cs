using System;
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
	}
}
