/*
 * A WPF user control with no logic of its own; its constructor only builds the layout declared in
 * its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Workflow.JobPane.JobPanels
{
	/// <summary>
	/// Interaction logic for History.xaml
	/// </summary>
	internal partial class History : UserControl
	{
		public History()
		{
			InitializeComponent();
		}
	}
}
