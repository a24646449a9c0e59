/*
 * Code-behind for a MetroWindow whose constructor only loads its XAML markup; content, bindings
 * and commands are defined there and in the data context.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls.Primitives;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Core;

namespace ArcGIS.Desktop.Internal.Layouts.Dialogs
{
	internal partial class GridToFeaturesDialogView : MetroWindow
	{
		public GridToFeaturesDialogView()
		{
			this.InitializeComponent();
		}
	}
}
