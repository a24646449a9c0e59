/*
 * Code-behind for a user control whose only behavior is building its markup-defined layout when it
 * is constructed.
 */
using System.Runtime.CompilerServices;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Internal.Analyst3D.LocalResources;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Analyst3D.Symbology.Symbolizers
{
	public partial class LasPointSizeControl : UserControl
	{
		public LasPointSizeControl()
		{
			// Creates the control's elements from the XAML markup; without this call the control
			// would have no content.
			InitializeComponent();
		}
	}
}
