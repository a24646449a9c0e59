/*
 * WPF user control with no logic of its own; its content comes from the paired XAML markup.
 */
using System.Windows.Controls;

namespace ArcGIS.Desktop.Internal.Presentations
{
	internal partial class PresentationSnappingTrayView : UserControl
	{
		#region Constructors
		public PresentationSnappingTrayView()
		{
			InitializeComponent();
		}
		#endregion //Constructors
	}
}
