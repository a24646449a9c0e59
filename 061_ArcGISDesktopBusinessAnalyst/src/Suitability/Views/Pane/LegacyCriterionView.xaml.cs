using System.Windows.Controls;

namespace ArcGIS.Desktop.BusinessAnalyst.Suitability.Views.Pane
{
	/// <summary>
	/// Interaction logic for LegacyCriterionView.xaml
	/// </summary>
	internal partial class LegacyCriterionView : Control
	{
		/// <summary>
		/// Control whose appearance comes from the XAML loaded by InitializeComponent.
		/// </summary>
		public LegacyCriterionView()
		{
			InitializeComponent();
		}
	}
}
