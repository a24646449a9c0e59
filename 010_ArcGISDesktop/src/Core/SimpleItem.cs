/*
 * Holds a display name, an image and a default-folder flag for one entry, with no behavior of its
 * own.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;

namespace ArcGIS.Desktop.Core
{
	internal class SimpleItem
	{
		public string FullName { get; set; }
		public ImageSource Image { get; set; }
		public bool IsDefaultFolder { get; set; }
	}
}
