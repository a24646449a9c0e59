/*
 * Defines a window built on the framework's MetroWindow base whose only code is a constructor that
 * loads the window's layout from its paired markup.
 */
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.TextFormatting;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Events;
using ArcGIS.Desktop.Core;
using ArcGIS.Core.Data;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Extensions;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Internal.Layouts;

namespace ArcGIS.Desktop.Internal.Reports.Dialogs
{
	/// <summary>
	/// Interaction logic for ReportTextDialogView.xaml
	/// </summary>
	internal partial class ReportTextDialogView : MetroWindow
	{
		public ReportTextDialogView()
		{
			// Must come first in the constructor: fields for named elements in the markup stay
			// unset until this call builds the content.
			InitializeComponent();
		}
	}
}
