/*
 * Wraps a Win32 SaveFileDialog. ShowDialog turns a null target or null result into false, and
 * FileName returns an empty string when there is no target.
 */
using ArcGIS.Desktop.Intelligence.Interfaces;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
	/// <inheritdoc cref="ISaveFileDialog"/>
	internal class SaveFileDialogProxy : ISaveFileDialog
	{
		internal SaveFileDialog ProxyTarget { get; }
		internal SaveFileDialogProxy(SaveFileDialog dialog)
		{
			ProxyTarget = dialog;
		}

		public bool ShowDialog()
		{
			var result = ProxyTarget?.ShowDialog();
			return result.GetValueOrDefault();
		}

		public string FileName => ProxyTarget?.FileName ?? "";
	}
}
