/*
 * Code-behind for a WPF user control whose constructor loads its XAML-defined content through
 * InitializeComponent.
 */
using System.CodeDom.Compiler;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;

namespace ArcGIS.Desktop.Internal.DataReviewer.UpdateResults
{
	internal partial class ResultInspectorView : UserControl, System.Windows.Markup.IComponentConnector
	{
		public ResultInspectorView()
		{
			this.InitializeComponent();
		}
	}
}
