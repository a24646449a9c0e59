using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	/// <summary>
	/// USAGE:
	/// 
	/// Create an instance of PaneMessageControlManager in the ViewModel for the pane holding the KG,
	/// and either show or hide the message control within the KG pane
	/// </summary>
	public partial class PaneMessageControl : UserControl
	{
		#region Dependency Properties

		/// <summary>
		/// A reference-type default in metadata is one instance shared by every control that
		/// doesn't set the property.
		/// </summary>
		public static readonly DependencyProperty PaneMessageControlMgrProperty =
			DependencyProperty.Register(
				"PaneMessageControlMgr", 
				typeof(PaneMessageControlManager), 
				typeof(PaneMessageControl), 
				new PropertyMetadata(new PaneMessageControlManager())
				);

		public PaneMessageControlManager PaneMessageControlMgr
		{
			get { return (PaneMessageControlManager)GetValue(PaneMessageControlMgrProperty); }
			set { SetValue(PaneMessageControlMgrProperty, value); }
		}
		#endregion

		public PaneMessageControl()
		{
			InitializeComponent();

            // Set on the grid, not the control, so the control keeps its inherited DataContext for
            // bindings the host places on it.
            mainGrid.DataContext = this;
		}
	}
}
