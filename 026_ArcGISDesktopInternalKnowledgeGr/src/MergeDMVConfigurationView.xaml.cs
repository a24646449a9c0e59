/*
 * Code-behind for a MetroWindow that only loads its XAML-defined content in the constructor and
 * adds no behaviour.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for MergeDMVConfigurationView.xaml
	/// </summary>
	internal partial class MergeDMVConfigurationView : MetroWindow
	{
		public MergeDMVConfigurationView()
		{
			InitializeComponent();
		}
	}
}
