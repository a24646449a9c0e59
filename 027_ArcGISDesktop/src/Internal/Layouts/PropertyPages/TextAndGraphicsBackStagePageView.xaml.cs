/*
 * WPF user control with no logic of its own beyond loading its markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Layouts.PropertyPages
{
	/// <remarks>
	/// Interaction logic for TextAndGraphicsBackStagePageView.xaml
	/// </remarks>
	internal partial class TextAndGraphicsBackStageView : UserControl
	{
		public TextAndGraphicsBackStageView()
		{
			// Builds the visual tree, so named elements are unavailable until this call runs.
			InitializeComponent();
		}
	}
}
