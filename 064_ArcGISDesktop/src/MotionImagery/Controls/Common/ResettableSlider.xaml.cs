/*
 * Code-behind for a user control whose constructor only builds its XAML-declared content through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace ArcGIS.Desktop.MotionImagery.Controls.Common
{
	internal partial class ResettableSlider : UserControl
	{
		#region Constructor/Deconstructor -------------------------------------------------------------------------------

		public ResettableSlider()
		{
			InitializeComponent();
		}

		#endregion
	}
}
