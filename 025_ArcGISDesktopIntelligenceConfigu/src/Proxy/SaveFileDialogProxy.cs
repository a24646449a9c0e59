/*
 * Wraps a WPF SaveFileDialog. With no dialog wrapped, ShowDialog returns false and FileName
 * returns an empty string; a null dialog result also counts as false.
 */
using ArcGIS.Desktop.Intelligence.Configuration.Interfaces;
using Microsoft.Win32;

namespace ArcGIS.Desktop.Intelligence.Configuration.Proxy
{
	class SaveFileDialogProxy : ISaveFileDialog
	{
		internal SaveFileDialog ProxyTarget { get; }

		internal SaveFileDialogProxy(SaveFileDialog dialog)
		{
			ProxyTarget = dialog;
		}

		public bool ShowDialog()
		{
			return ProxyTarget?.ShowDialog() ?? false;
		}

		public string FileName => ProxyTarget?.FileName ?? "";
	}
}
