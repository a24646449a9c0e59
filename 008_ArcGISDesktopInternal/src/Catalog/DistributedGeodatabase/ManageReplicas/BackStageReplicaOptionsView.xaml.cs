/*
 * WPF code-behind for a user control whose content and layout come entirely from its XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.DistributedGeodatabase.ManageReplicas
{
	/// <summary>
	/// Interaction logic for BackStageReplicaOptionsView.xaml
	/// </summary>
	public partial class BackStageReplicaOptionsView : UserControl
	{
		public BackStageReplicaOptionsView()
		{
			// Loads the XAML-defined element tree; named elements from the markup are unset until
			// this call runs.
			InitializeComponent();
		}
	}
}
