using Microsoft.Win32;

namespace ArcGIS.Desktop.Intelligence.Interfaces
{
	/// <summary>
	/// Wrapper for the file save dialog.
	/// See: <seealso cref="ArcGIS.Desktop.Framework.Dialogs.FileSave"/>
	/// <para/> see also: <seealso cref="Microsoft.Win32.SaveFileDialog"/>
	/// </summary>
	internal interface ISaveFileDialog
	{
		/// <summary>
		/// Returns false when the dialog is cancelled or has no result.
		/// </summary>
		bool ShowDialog();
		string FileName { get; }
	}
}
