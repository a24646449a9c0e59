/*
 * Declares an attached bool DisplayProjectItemPopUp for UIElements, default false, with no change
 * callback, so setting it only stores the value for code that reads it through
 * GetDisplayProjectItemPopUp.
 */
using System.Windows;

namespace ArcGIS.Desktop.Internal.Core.Behaviors
{
	internal class PopUps
	{
		#region "DisplayProjectItemPopUp"
		// Define DisplayProjectItemPopUp as an attached DependencyProperty (bool)
		public static readonly DependencyProperty DisplayProjectItemPopUpProperty =
			DependencyProperty.RegisterAttached("DisplayProjectItemPopUp",
												typeof(bool),
												typeof(PopUps),
												new FrameworkPropertyMetadata(false));


		public static void SetDisplayProjectItemPopUp(UIElement element, bool value)
		{
			element.SetValue(DisplayProjectItemPopUpProperty, value);
		}

		public static bool GetDisplayProjectItemPopUp(UIElement element)
		{
			return (bool)element.GetValue(DisplayProjectItemPopUpProperty);
		}
		#endregion
	}
}
