/*
 * Window code-behind whose only logic is building its XAML-defined content when constructed.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Mapping.DesignView.FieldGroup
{
	/// <summary>
	/// Interaction logic for FieldGroupDialogView.xaml
	/// </summary>
	internal partial class FieldGroupDialogView : MetroWindow
	{
		#region Constructor

		public FieldGroupDialogView()
		{
			// Loads the markup, so named elements and bindings exist only after this call.
			this.InitializeComponent();
		}
		#endregion
	}
}
