/*
 * Code-behind for a XAML resource dictionary: the constructor loads its markup, and a key handler
 * makes Enter move focus to the next element.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ArcGIS.Desktop.Internal.Layouts.DockPanes.Panels
{
	/// <summary>
	/// Interaction logic for AttachmentPlacementPanel.xaml
	/// </summary>
	internal partial class AttachmentPlacementPanel : ResourceDictionary
	{
		public AttachmentPlacementPanel()
		{
			InitializeComponent();
		}

		private void UIElement_OnKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Enter)
			{
				// Focus moves from whatever element holds keyboard focus, not from the sender.
				UIElement element = Keyboard.FocusedElement as UIElement;
				if (element != null)
					element.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
			}
		}
	}
}
