/*
 * Code-behind for a MetroWindow; the constructor shown here only loads the window's layout, which
 * is declared in XAML.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Mapping.Controls;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Metro;
using System.Windows;

namespace ArcGIS.Desktop.Internal.Mapping.Symbology
{
	/// <summary>
	/// Interaction logic for AttributeDrivenDialog.xaml
	/// </summary>
	public partial class AttributeDrivenView : MetroWindow
	{
		#region Constructor

		public AttributeDrivenView()
		{
			// Builds the elements declared in the XAML. Named controls are null until this call
			// returns, so any setup added here must come after it.
			InitializeComponent();
		}
		#endregion Constructor
	}
}
