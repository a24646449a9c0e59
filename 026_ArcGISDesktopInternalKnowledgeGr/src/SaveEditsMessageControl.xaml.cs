/*
 * A WPF user control that holds a SaveEditsMessageControlManager in a dependency property and
 * makes itself the data context of its main grid, so the control's XAML can bind to that manager.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public partial class SaveEditsMessageControl : System.Windows.Controls.UserControl
	{
		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="SaveEditsMessageControl"/> class.
		/// </summary>
		public SaveEditsMessageControl()
		{
			InitializeComponent();
			// This must follow InitializeComponent, because mainGrid exists only after the XAML
			// loads; bindings inside the grid then resolve against this control rather than an
			// inherited context.
			this.mainGrid.DataContext = this;
		}

		#endregion Constructor

		#region Dependency Properties

		/// <summary>
		/// The property has no change callback, so setting it only updates bindings, and it stays
		/// null until assigned.
		/// </summary>
		public SaveEditsMessageControlManager SaveEditsMessageControlMgr
		{
			get { return (SaveEditsMessageControlManager)GetValue(SaveEditsMessageControlMgrProperty); }
			set { SetValue(SaveEditsMessageControlMgrProperty, value); }
		}

		/// <summary>
		/// SaveEditsMessageControlMgr Dependency property.
		/// </summary>
		public static readonly System.Windows.DependencyProperty SaveEditsMessageControlMgrProperty =
			System.Windows.DependencyProperty.Register("SaveEditsMessageControlMgr", typeof(SaveEditsMessageControlManager), typeof(SaveEditsMessageControl),
				new System.Windows.PropertyMetadata((System.Windows.PropertyChangedCallback)null));

		#endregion Dependency Properties
	}
}
