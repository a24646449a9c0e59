/*
 * Wraps a WPF SaveFileDialog behind ISaveFileDialog, turning a null dialog into false and an empty
 * file name.
 */
using ArcGIS.Desktop.Intelligence.Interfaces;
using Microsoft.Win32;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework;
using System.Windows;

namespace ArcGIS.Desktop.Intelligence.Proxy
{
  internal class SaveFileDialogProxy : ISaveFileDialog
  {
    internal SaveFileDialog ProxyTarget { get; }

    internal SaveFileDialogProxy(SaveFileDialog dialog)
    {
      ProxyTarget = dialog;
    }

    public bool ShowDialog()
    {
      // ShowDialog returns a nullable bool; a null result and a null dialog both become false.
      return ProxyTarget?.ShowDialog() ?? false;
    }

    /// <summary>
    /// A null dialog or a null file name gives an empty string.
    /// </summary>
    public string FileName => ProxyTarget?.FileName ?? "";
  }
}
