/*
 * Thin wrapper over a file dialog, which is shown owned by the application's main window, and over
 * File.Exists and File.ReadAllLines. It is exposed through IFileContainer so callers can be given
 * another implementation.
 */
using Microsoft.Win32;
using System.IO;
using System.Windows;
using ArcGIS.Desktop.Internal.Framework;

namespace ArcGIS.Desktop.Internal.Catalog
{
    internal class FileContainer : IFileContainer
    {
        public bool? ShowFileDialog(FileDialog dialog)
        {
            return DialogManager.ShowFileDialog(dialog, Application.Current.MainWindow);
        }

        public bool Exists(string fileName)
        {
            return File.Exists(fileName);
        }

        public string[] ReadAllLines(string fileName)
        {
            return File.ReadAllLines(fileName);
        }
    }
}
