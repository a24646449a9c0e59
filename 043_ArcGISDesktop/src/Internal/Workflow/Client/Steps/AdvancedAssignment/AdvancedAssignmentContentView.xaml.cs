/*
 * Code-behind for a XAML view that derives from ExtendedUserControl and adds no logic beyond
 * loading its markup.
 */
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Internal.Workflow.Client.WorkflowPane;

namespace ArcGIS.Desktop.Internal.Workflow.Client.Steps.AdvancedAssignment
{
	/// <summary>
	/// Interaction logic for AdvancedAssignmentContentView.xaml
	/// </summary>
	internal partial class AdvancedAssignmentContentView : ExtendedUserControl
	{
		public AdvancedAssignmentContentView()
		{
			// Builds the XAML-defined element tree; named elements stay null until this call
			// returns.
			InitializeComponent();
		}
	}
}
