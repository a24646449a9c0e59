/*
 * Code-behind for a window that does nothing beyond loading its markup-defined layout in the
 * constructor.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// Interaction logic for AddNewEntityTypeView.xaml
	/// </summary>
	internal partial class AddNewEntityTypeView : MetroWindow
	{
		public AddNewEntityTypeView()
		{
			InitializeComponent();
		}
	}
}
